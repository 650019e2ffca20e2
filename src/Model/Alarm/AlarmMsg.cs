namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警提示信息
    /// </summary>
    public class AlarmMsg
    {
        /// <summary>
        /// 信息ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 报警类型ID
        /// </summary>
        public int AlarmTypeID { get; set; }

        /// <summary>
        /// 信息内容
        /// </summary>
        public string Content { get; set; }
    }
}
