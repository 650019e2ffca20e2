namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警信息查询条件
    /// </summary>
    public class SearchAlarmPara
    {
        /// <summary>
        /// 起始行（从1开始）
        /// </summary>
        public int StartIndex { get; set; }

        /// <summary>
        /// 结束行
        /// </summary>
        public int EndIndex { get; set; }

        /// <summary>
        /// 报警类型ID，0为全部
        /// </summary>
        public int AlarmTypeID { get; set; }
    }
}
