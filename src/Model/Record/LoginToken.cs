namespace DorriRo.Model.Record
{
    /// <summary>
    /// 令牌
    /// </summary>
    public class LoginToken
    {
        /// <summary>
        /// 访问令牌
        /// </summary>
        public string access_token { get; set; }
    }
}
