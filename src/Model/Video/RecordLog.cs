namespace DorriRo.Model.Video
{
    /// <summary>
    /// 录像记录
    /// </summary>
    public class RecordLog
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// DVR设备IP
        /// </summary>
        public string DvrIP { get; set; }

        /// <summary>
        /// 通道索引
        /// </summary>
        public int ChanIndex { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }
    }
}
