namespace DorriRo.Model.Video
{
    /// <summary>
    /// 镜头分组
    /// </summary>
    public class ChanGroupInfo
    {
        /// <summary>
        /// 分组ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
    }
}
