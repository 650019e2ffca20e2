using System.Collections.Generic;

namespace DorriRo.Model.Record
{
    /// <summary>
    /// 非机动车记录分页
    /// </summary>
    public class NonmotorRecordInfo
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// 本页记录
        /// </summary>
        public List<NonmotorItemInfo> rows { get; set; }
    }
}
