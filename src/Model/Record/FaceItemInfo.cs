namespace DorriRo.Model.Record
{
    /// <summary>
    /// 人脸记录（查询时为时间范围）
    /// </summary>
    public class FaceItemInfo
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 抓拍时间（秒）
        /// </summary>
        public long time { get; set; }

        /// <summary>
        /// 查询起始时间（秒）
        /// </summary>
        public long beginTime { get; set; }

        /// <summary>
        /// 查询结束时间（秒）
        /// </summary>
        public long endTime { get; set; }
    }
}
