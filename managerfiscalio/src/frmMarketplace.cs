namespace manager.fiscal.io
{
    /// <summary>
    /// The offer of a marketplace integration (Mercado Livre, Bling) while it is not hired: the
    /// offer of a paid feature under the marketplace's title.
    /// </summary>
    public class frmMarketplace : frmSalesPayed01
    {
        public frmMarketplace(string pFeatExtId) : base(pFeatExtId)
        {
            Name = "frmMarketplace";
            Text = "Fiscal.io - Marketplace";
        }
    }
}
