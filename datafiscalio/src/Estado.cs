namespace data.fiscal.io
{
    /// <summary>
    /// A Brazilian state: IBGE code (the Estado of FilialView) and its abbreviation.
    /// </summary>
    public class Estado
    {
        public string Code { get; set; }
        public string Sigla { get; set; }
        public string Nome { get; set; }
    }
}
