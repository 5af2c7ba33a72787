namespace data.fiscal.io
{
    /// <summary>
    /// A marketplace sign-in request to the maker's token service: AuthGuid is the channel, Service
    /// "mercadolivre" or "bling"; Invite "X" with Email asks for an e-mailed invitation instead.
    /// </summary>
    public class AuthTokenRequestModel
    {
        public string AuthGuid { get; set; }
        public string Service { get; set; }
        public string InsId { get; set; }
        public string Filial { get; set; }
        public string Email { get; set; }
        public string Invite { get; set; }
    }
}
