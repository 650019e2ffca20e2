namespace DorriRo.Model.Sys
{
    /// <summary>
    /// 平台类型（服务器类型编码）
    /// </summary>
    public enum PlatFormType : ushort
    {
        /// <summary>
        /// Web平台
        /// </summary>
        Web = 1,

        /// <summary>
        /// 图片及短信平台
        /// </summary>
        XSystem = 2
    }
}
