namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 服务器信息
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 服务器类型编码
        /// </summary>
        public int ServerType { get; set; }
    }
}
