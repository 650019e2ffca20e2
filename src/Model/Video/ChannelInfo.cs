namespace DorriRo.Model.Video
{
    /// <summary>
    /// 镜头信息
    /// </summary>
    public class ChannelInfo
    {
        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 镜头编码
        /// </summary>
        public string ChanNo { get; set; }

        /// <summary>
        /// 镜头名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 分组ID
        /// </summary>
        public int GroupID { get; set; }
    }
}
