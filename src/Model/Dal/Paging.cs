using System.Collections.Generic;

namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 分页数据
    /// </summary>
    public class Paging<T>
    {
        /// <summary>
        /// 本页数据
        /// </summary>
        public List<T> rows { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        public int total { get; set; }
    }
}
