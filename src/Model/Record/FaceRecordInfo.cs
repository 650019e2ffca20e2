using System.Collections.Generic;

namespace DorriRo.Model.Record
{
    /// <summary>
    /// 人脸记录分页
    /// </summary>
    public class FaceRecordInfo
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int total { get; set; }

        /// <summary>
        /// 本页记录
        /// </summary>
        public List<FaceItemInfo> rows { get; set; }
    }
}
