namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警动作
    /// </summary>
    public class AlarmAction
    {
        /// <summary>
        /// 动作ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 动作名称
        /// </summary>
        public string Name { get; set; }
    }
}
