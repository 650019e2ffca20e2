namespace DorriRo.Model.SpeechRecognition
{
    /// <summary>
    /// 镜头ID
    /// </summary>
    public class channelIDList
    {
        /// <summary>
        /// 镜头ID
        /// </summary>
        public int id { get; set; }
    }
}
