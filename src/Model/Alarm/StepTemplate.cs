namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警处理步骤模板
    /// </summary>
    public class StepTemplate
    {
        /// <summary>
        /// 模板ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Name { get; set; }
    }
}
