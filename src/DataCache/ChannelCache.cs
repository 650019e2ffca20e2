/*
 * Process-wide dictionaries hold channels, high buildings and per-channel marker lists, all filled
 * by the caller. The properties have no setters, so contents change only through Add, Remove or
 * Clear on the same instances. The two lookups return null when nothing matches instead of
 * throwing.
 */
using System.Collections.Generic;
using DorriRo.Model.Map;
using DorriRo.Model.Marker;
using DorriRo.Model.Video;

namespace DorriRo.DataCache
{
    /// <summary>
    /// 镜头缓存（由调用方填写）
    /// </summary>
    public static class ChannelCache
    {
        /// <summary>
        /// 镜头（按镜头ID）
        /// </summary>
        public static Dictionary<int, ChannelInfo> ChannelDic { get; } = new Dictionary<int, ChannelInfo>();

        /// <summary>
        /// 高楼（按高楼ID）
        /// </summary>
        public static Dictionary<int, HighBuilding> DictHighBuilding { get; } = new Dictionary<int, HighBuilding>();

        /// <summary>
        /// 镜头标签（按所属镜头ID）
        /// </summary>
        public static Dictionary<int, List<ChannelMarker>> DictMarker { get; } = new Dictionary<int, List<ChannelMarker>>();

        /// <summary>
        /// 按ID查找镜头
        /// </summary>
        /// <param name="chanID">镜头ID</param>
        /// <returns>镜头，没有时为null</returns>
        public static ChannelInfo FindChanInfoById(int chanID)
        {
            ChannelInfo channel;
            // TryGetValue avoids the KeyNotFoundException that the indexer would throw for an
            // unknown ID.
            return ChannelDic.TryGetValue(chanID, out channel) ? channel : null;
        }

        /// <summary>
        /// 按所属镜头与标签ID查找标签
        /// </summary>
        /// <param name="belongChanID">所属镜头ID</param>
        /// <param name="id">标签ID</param>
        /// <returns>标签，没有时为null</returns>
        public static ChannelMarker GetMakrerById(int belongChanID, int id)
        {
            List<ChannelMarker> markers;
            // Returns null when the channel has no list or the list has no marker with that ID. If
            // IDs repeat, List.Find returns the first match.
            return DictMarker.TryGetValue(belongChanID, out markers) ? markers.Find(m => m.ID == id) : null;
        }
    }
}
