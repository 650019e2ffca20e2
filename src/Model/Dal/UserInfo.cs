namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string User_ID { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string User_Password { get; set; }
    }
}
