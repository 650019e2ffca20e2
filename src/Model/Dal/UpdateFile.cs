namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 版本更新信息
    /// </summary>
    public class UpdateFile
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }
    }
}
