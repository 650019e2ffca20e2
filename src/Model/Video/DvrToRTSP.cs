namespace DorriRo.Model.Video
{
    /// <summary>
    /// DVR与RTSP对应关系
    /// </summary>
    public class DvrToRTSP
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// DVR设备IP
        /// </summary>
        public string DvrIP { get; set; }
    }
}
