namespace DorriRo.Model.Video
{
    /// <summary>
    /// 枪球联动对应关系
    /// </summary>
    public class GunBallCameraMapping
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 枪机镜头ID
        /// </summary>
        public int GunChanID { get; set; }

        /// <summary>
        /// 球机镜头ID
        /// </summary>
        public int BallChanID { get; set; }
    }
}
