namespace DorriRo.Model.Map
{
    /// <summary>
    /// 高楼
    /// </summary>
    public class HighBuilding
    {
        /// <summary>
        /// 高楼ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 高楼名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ChanId { get; set; }
    }
}
