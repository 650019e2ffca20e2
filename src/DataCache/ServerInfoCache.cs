/*
 * Holds the server list set after login and looks up a server by its type code.
 */
using System.Collections.Generic;
using DorriRo.Model.Dal;

namespace DorriRo.DataCache
{
    /// <summary>
    /// 服务器列表缓存（登录后由调用方填写）
    /// </summary>
    public static class ServerInfoCache
    {
        /// <summary>
        /// 服务器列表
        /// </summary>
        public static List<ServerInfo> ServerList { get; set; } = new List<ServerInfo>();

        /// <summary>
        /// 按服务器类型编码查找服务器
        /// </summary>
        /// <param name="serverType">服务器类型编码</param>
        /// <returns>服务器信息，没有时为null</returns>
        public static ServerInfo GetServerInfo(ushort serverType)
        {
            // The ushort is widened to int for the comparison. Passing 3 finds the first server
            // with ServerType 3, or null when none matches.
            return ServerList.Find(s => s.ServerType == serverType);
        }
    }
}
