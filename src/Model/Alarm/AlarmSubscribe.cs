namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警订阅
    /// </summary>
    public class AlarmSubscribe
    {
        /// <summary>
        /// 订阅ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 方案ID
        /// </summary>
        public int SchemeID { get; set; }
    }
}
