namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 用户登录结果
    /// </summary>
    public class UserLogin
    {
        /// <summary>
        /// 是否登录成功
        /// </summary>
        public bool loginFlag { get; set; }

        /// <summary>
        /// 登录消息
        /// </summary>
        public string loginMessage { get; set; }

        /// <summary>
        /// 登录用户
        /// </summary>
        public UserInfo userInfo { get; set; }

        /// <summary>
        /// 访问令牌
        /// </summary>
        public string token { get; set; }
    }
}
