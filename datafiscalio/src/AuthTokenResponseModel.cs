namespace data.fiscal.io
{
    /// <summary>
    /// The token service's answer: the sign-in page to open, and the user and token once granted.
    /// </summary>
    public class AuthTokenResponseModel
    {
        public string AuthGuid { get; set; }
        public string Service { get; set; }
        public string RequestUrl { get; set; }
        public string ClientUserId { get; set; }
        public string TokenAccess { get; set; }
    }
}
