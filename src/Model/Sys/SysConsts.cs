namespace DorriRo.Model.Sys
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public static class SysConsts
    {
        /// <summary>
        /// 登录服务器IP
        /// </summary>
        public static string LoginServerIP = "127.0.0.1";

        /// <summary>
        /// 登录服务器端口
        /// </summary>
        public static int LoginServerPort = 5080;

        /// <summary>
        /// 当前登录名
        /// </summary>
        public static string userName = string.Empty;

        /// <summary>
        /// 自然语言识别服务地址
        /// </summary>
        public static string NLPServiceUrl = string.Empty;

        /// <summary>
        /// 语音分析服务IP
        /// </summary>
        public static string AnalyseServerIP = "10.200.152.52";

        /// <summary>
        /// 语音分析服务端口
        /// </summary>
        public static int AnalyseServerPort = 8091;
    }
}
