namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警类型
    /// </summary>
    public class AlarmType
    {
        /// <summary>
        /// 类型ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }
    }
}
