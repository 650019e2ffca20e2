namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警策略
    /// </summary>
    public class AlarmStrategy
    {
        /// <summary>
        /// 策略ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 策略名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 处理步骤模板ID
        /// </summary>
        public int TemplateID { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
    }
}
