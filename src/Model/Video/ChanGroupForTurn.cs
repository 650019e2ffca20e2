namespace DorriRo.Model.Video
{
    /// <summary>
    /// 轮询组镜头
    /// </summary>
    public class ChanGroupForTurn
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 轮询组ID
        /// </summary>
        public int GroupTurnID { get; set; }

        /// <summary>
        /// 镜头ID
        /// </summary>
        public int ChanID { get; set; }
    }
}
