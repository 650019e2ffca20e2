using System.Collections.Generic;

namespace DorriRo.Model.Record
{
    /// <summary>
    /// 机动车记录分页
    /// </summary>
    public class VehicleRecordInfo
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// 本页记录
        /// </summary>
        public List<VehicleItemInfo> rows { get; set; }
    }
}
