namespace DorriRo.Model.Video
{
    /// <summary>
    /// 镜头存储信息
    /// </summary>
    public class ChanRecToStore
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
