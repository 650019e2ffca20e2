namespace DorriRo.Model.Map
{
    /// <summary>
    /// 小区所属楼宇标签绑定关系
    /// </summary>
    public class ChannelInfoTagDict
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ChanID { get; set; }
    }
}
