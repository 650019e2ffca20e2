namespace DorriRo.Log
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum SubTypeEnum
    {
        /// <summary>
        /// 信息
        /// </summary>
        Info,

        /// <summary>
        /// 警告
        /// </summary>
        Warning,

        /// <summary>
        /// 错误
        /// </summary>
        Error
    }
}
