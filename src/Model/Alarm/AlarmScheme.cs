namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警方案
    /// </summary>
    public class AlarmScheme
    {
        /// <summary>
        /// 方案ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        public string Name { get; set; }
    }
}
