namespace DorriRo.Model.Map
{
    /// <summary>
    /// 小区
    /// </summary>
    public class Tab_Neighborhood
    {
        /// <summary>
        /// 小区ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 小区名称
        /// </summary>
        public string Name { get; set; }
    }
}
