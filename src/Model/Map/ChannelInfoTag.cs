namespace DorriRo.Model.Map
{
    /// <summary>
    /// 镜头标签
    /// </summary>
    public class ChannelInfoTag
    {
        /// <summary>
        /// 标签ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string Name { get; set; }
    }
}
