namespace DorriRo.Model.Record
{
    /// <summary>
    /// 结构化记录查询参数
    /// </summary>
    public class KafkaRecordSearchParam
    {
        /// <summary>
        /// 页码（从0开始）
        /// </summary>
        public int pageIndex { get; set; }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// 查询条件
        /// </summary>
        public object queryParams { get; set; }
    }
}
