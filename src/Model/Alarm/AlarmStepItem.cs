namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警的处理步骤
    /// </summary>
    public class AlarmStepItem
    {
        /// <summary>
        /// 步骤ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 报警ID
        /// </summary>
        public int AlarmID { get; set; }

        /// <summary>
        /// 步骤名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否已执行
        /// </summary>
        public bool Executed { get; set; }
    }
}
