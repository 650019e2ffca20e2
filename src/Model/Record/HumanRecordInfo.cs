using System.Collections.Generic;

namespace DorriRo.Model.Record
{
    /// <summary>
    /// 人体记录分页
    /// </summary>
    public class HumanRecordInfo
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// 本页记录
        /// </summary>
        public List<HumanItemInfo> rows { get; set; }
    }
}
