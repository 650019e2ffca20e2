namespace DorriRo.Model.Map
{
    /// <summary>
    /// 图层点位与镜头的对应
    /// </summary>
    public class LayerPoint
    {
        /// <summary>
        /// 点位ID
        /// </summary>
        public string pointId { get; set; }

        /// <summary>
        /// 镜头ID
        /// </summary>
        public string chanId { get; set; }
    }
}
