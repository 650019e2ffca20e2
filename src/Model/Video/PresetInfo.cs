namespace DorriRo.Model.Video
{
    /// <summary>
    /// 预置位
    /// </summary>
    public class PresetInfo
    {
        /// <summary>
        /// 预置位ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ChanID { get; set; }

        /// <summary>
        /// 预置位名称
        /// </summary>
        public string Name { get; set; }
    }
}
