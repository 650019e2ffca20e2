using DorriRo.Model.Dal;

namespace DorriRo.DataCache
{
    /// <summary>
    /// 当前用户缓存（登录后由调用方填写）
    /// </summary>
    public static class UserCache
    {
        /// <summary>
        /// 平台访问令牌
        /// </summary>
        public static string Token { get; set; }

        /// <summary>
        /// Web平台访问令牌
        /// </summary>
        public static string WebToken { get; set; }

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static UserInfo User { get; set; }
    }
}
