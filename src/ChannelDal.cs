/*
 * Wraps HTTP calls to a channel service at an address built from the SysConsts login server IP and
 * port. Each method appends a command name to that address and builds a body: a JObject, a
 * serialized model, a bare id string or an empty string. It posts the body through the inherited
 * PostJsonAndHeader and converts the reply with Json.NET or int.Parse. Methods up to the tag
 * region rethrow any exception, while the marker, preset and mapping methods log through Logger
 * and return null, -1 or false. GetHighBuildingsList merges server buildings with a local
 * building.json file, GetAllChannelTag loads that merged list into ChannelCache.DictHighBuilding,
 * and UpdateMarker reads ChannelCache to keep a marker's creation fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using DorriRo.DataCache;
using DorriRo.Log;
using DorriRo.Model.Dal;
using DorriRo.Model.Map;
using DorriRo.Model.Marker;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Dal
{
    /// <summary>
    /// 镜头数据
    /// </summary>
    public class ChannelDal : BaseDAL
    {
        /// <summary>
        /// 服务URL
        /// </summary>
        static readonly string ServiceUrl = string.Format("http://{0}:{1}/api/Channel/", SysConsts.LoginServerIP, SysConsts.LoginServerPort);

        /// <summary>
        /// Backing store for Instance; it stays null until Instance is first read.
        /// </summary>
        private static ChannelDal dal { get; set; }

        /// <summary>
        /// 实例
        /// </summary>
        public static ChannelDal Instance
        {
            get
            {
                // The object is created on the first read of Instance, and every later read
                // returns that same object rather than building a new one.
                if (dal == null)
                {
                    dal = new ChannelDal();
                }

                return dal;
            }
        }

        #region 获取镜头列表

        /// <summary>
        /// 获取镜头列表
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="order">镜头排序方式0：全部镜头按ICommunication1来升序排序，1：登录用户所在分组镜头;2：自定义分组镜头</param>
        /// <returns></returns>
        public string GetChannelList(string userId, int order)
        {
            try
            {
                // The command name becomes the last path segment, so the request goes to
                // ServiceUrl followed by "List".
                string cmd = "List";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", userId);
                jsonObj.Add("Order", order);

                // The reply is returned as the raw response string without parsing, unlike the
                // other getters, so the caller must deserialize it.
                string res = PostJsonAndHeader(url, jsonObj.ToString());

                return res;
            }
            catch (Exception e)
            {
                // A bare throw rethrows with the original stack trace; nothing is logged here, so
                // the caller is responsible for handling the failure.
                throw;
            }
        }
        #endregion

        #region 获取镜头分组
        /// <summary>
        /// 获取镜头分组
        /// </summary>
        /// <returns></returns>
        public List<ChanGroupInfo> LoadAllChanGroup()
        {
            try
            {
                string cmd = "GetAllChanGroup";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                // Sends the same UserID/Order shape as GetChannelGroup, but both values are empty
                // strings, so no user id or ordering is passed.
                jsonObj.Add("UserID", "");
                jsonObj.Add("Order", "");

                string res = PostJsonAndHeader(url, jsonObj.ToString());
                // Json.NET gives null for a JSON null reply, so callers should not assume a
                // non-null list.
                List<ChanGroupInfo> listGroup = JsonConvert.DeserializeObject<List<ChanGroupInfo>>(res);

                return listGroup;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 获取用户的分组
        /// <summary>
        /// 获取用户的分组
        /// </summary>
        /// <returns></returns>
        public List<ChanGroupInfo> GetChannelGroup(string userID, int order)
        {
            try
            {
                string cmd = "GetChanGroup";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", userID);
                // Order is sent as a JSON number here, whereas LoadAllChanGroup sends it as an
                // empty string.
                jsonObj.Add("Order", order);

                string res = PostJsonAndHeader(url, jsonObj.ToString());
                List<ChanGroupInfo> listGroup = JsonConvert.DeserializeObject<List<ChanGroupInfo>>(res);
                return listGroup;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 获取镜头
        /// <summary>
        /// 获取镜头
        /// </summary>
        /// <param name="userId">用户Id</param>
        ///  <param name="groupID">分组Id</param>
        /// <param name="order">镜头排序方式0：全部镜头按ICommunication1来升序排序，1：登录用户所在分组镜头;2：自定义分组镜头</param>
        /// <returns>镜头列表</returns>
        public List<ChannelInfo> GetChannel(string userId, string groupID, int order)
        {
            try
            {
                string cmd = "GetChannel";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", userId);
                // GroupID sits alongside UserID and Order; the key names must match what the
                // service reads, because JObject sends them verbatim.
                jsonObj.Add("GroupID", groupID);
                jsonObj.Add("Order", order);

                string res = PostJsonAndHeader(url, jsonObj.ToString());
                var chanList = JsonConvert.DeserializeObject<List<ChannelInfo>>(res);
                return chanList;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 获取未同步服务器的镜头

        /// <summary>
        /// 获取未同步服务器的镜头
        /// </summary>
        /// <returns>镜头列表</returns>
        public Dictionary<int, int> GetChannelListNotOnLine()
        {
            try
            {
                string cmd = "GetChannelListNotOnLine";
                string url = ServiceUrl + cmd;
                // Posts with a null body; the reply is expected to be a JSON array of integer
                // channel ids.
                string res = PostJsonAndHeader(url, null);
                List<int> chanList = JsonConvert.DeserializeObject<List<int>>(res);
                Dictionary<int, int> dictChan = new Dictionary<int, int>();
                // Duplicate ids are skipped, and each id maps to itself, so the dictionary acts as
                // a lookup set; for example, a reply of [3,5,3] gives {3:3, 5:5}. A null list
                // makes foreach throw a NullReferenceException, which is rethrown.
                foreach (var item in chanList)
                {
                    if (!dictChan.ContainsKey(item))
                        dictChan.Add(item, item);
                }
                return dictChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 获取某一线路的镜头

        /// <summary>
        /// 获取某一线路的镜头
        /// </summary>
        /// <param name="groupID">线路ID</param>
        /// <param name="userId">用户Id</param>
        /// <param name="order">镜头排序方式0：全部镜头按ICommunication1来升序排序，1：登录用户所在分组镜头;2：自定义分组镜头</param>
        /// <returns>镜头列表</returns>
        public List<ChannelInfo> GetChannelUpdate(string userId, string groupID, int order)
        {
            try
            {
                // Sends exactly the same body as GetChannel; only the command name differs, so the
                // service decides which channels count as updates.
                string cmd = "GetChannelUpdate";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", userId);
                jsonObj.Add("GroupID", groupID);
                jsonObj.Add("Order", order);

                string res = PostJsonAndHeader(url, jsonObj.ToString());
                var chanList = JsonConvert.DeserializeObject<List<ChannelInfo>>(res);

                return chanList;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 
        /// <summary>
        /// 获取Dvr上录像的时间段
        /// </summary>
        /// <returns></returns>
        public List<DvrToRTSP> GetDvrToRTSP()
        {
            try
            {
                string cmd = "GetDvrToRTSP";
                string url = ServiceUrl + cmd;

                // Posts an empty string body, unlike the null body used by
                // GetChannelListNotOnLine, and deserializes the reply in one step.
                List<DvrToRTSP> listDvr = JsonConvert.DeserializeObject<List<DvrToRTSP>>(PostJsonAndHeader(url, ""));
                return listDvr;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion


        #region 获取镜头存储信息
        /// <summary>
        /// 获取镜头存储信息
        /// </summary>
        /// <returns></returns>
        public List<ChanRecToStore> GetChanToStore()
        {
            try
            {
                string cmd = "GetChanToStore";
                string url = ServiceUrl + cmd;

                // Same pattern as GetDvrToRTSP: an empty body, and the reply is deserialized
                // directly into the store records.
                List<ChanRecToStore> listChan = JsonConvert.DeserializeObject<List<ChanRecToStore>>(PostJsonAndHeader(url, ""));
                return listChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 轮询组管理

        /// <summary>
        /// Posts an object holding only UserID and returns the turn groups deserialized from the
        /// reply.
        /// </summary>
        public List<GroupTurn> GetGroupTurn(string UserID)
        {
            try
            {
                string cmd = "GetGroupTurn";
                string url = ServiceUrl + cmd;

                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", UserID);
                string result = PostJsonAndHeader(url, jsonObj.ToString());
                List<GroupTurn> turn = JsonConvert.DeserializeObject<List<GroupTurn>>(result);
                return turn;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// The whole group is serialized as the body; the reply must be plain integer text, which
        /// is returned as it is. A non-numeric reply makes int.Parse throw a FormatException, which
        /// is rethrown.
        /// </summary>
        public int AddGroupTurn(GroupTurn group)
        {
            try
            {
                string cmd = "AddGroupTurn";
                string url = ServiceUrl + cmd;
                string sendObj = JsonConvert.SerializeObject(group);
                int result = int.Parse(PostJsonAndHeader(url, sendObj));
                return result;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public bool UpdateGroupTurn(GroupTurn group)
        {
            try
            {
                string cmd = "UpdateGroupTurn";
                string url = ServiceUrl + cmd;
                string sendObj = JsonConvert.SerializeObject(group);
                // Any positive reply counts as success; for example, "1" gives true, while "0" or
                // "-1" gives false.
                return int.Parse(PostJsonAndHeader(url, sendObj)) > 0 ? true : false;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Identical to UpdateGroupTurn except for the command name, so the same GroupTurn
        /// serialization is sent.
        /// </summary>
        public bool UpdateGroupTurnUserList(GroupTurn group)
        {
            try
            {
                string cmd = "UpdateGroupTurnUserList";
                string url = ServiceUrl + cmd;
                string sendObj = JsonConvert.SerializeObject(group);
                return int.Parse(PostJsonAndHeader(url, sendObj)) > 0 ? true : false;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public bool DelGroupTurn(int groupTurnId)
        {
            try
            {
                string cmd = "DelGroupTurn";
                string url = ServiceUrl + cmd;
                // The body is the bare id text, not a JSON object; for example, id 12 is posted as
                // 12.
                int res = int.Parse(PostJsonAndHeader(url, groupTurnId.ToString()));
                return res > 0 ? true : false;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// The if/else below gives the same result as res &gt; 0 in the other methods of this
        /// region.
        /// </summary>
        public bool AddChanGroup(ChanGroupForTurn group)
        {
            try
            {
                string cmd = "AddChanGroup";
                string url = ServiceUrl + cmd;
                string sendObj = JsonConvert.SerializeObject(group);
                int res = int.Parse(PostJsonAndHeader(url, sendObj));
                if (res > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes an id and posts it the same way as DelGroupTurn; only the command name differs.
        /// </summary>
        public bool DelChanGroup(int groupTurnId)
        {
            try
            {
                string cmd = "DelChanGroup";
                string url = ServiceUrl + cmd;
                int res = int.Parse(PostJsonAndHeader(url, groupTurnId.ToString()));
                return res > 0 ? true : false;
            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion

        #region 标签

        /// <summary>
        /// 标签列表
        /// </summary>
        /// <returns></returns>
        public List<ChannelInfoTag> GetChannelInfoTalList()
        {
            try
            {
                string cmd = "GetChannelInfoTalList";
                string url = ServiceUrl + cmd;
                // Posts an empty body and returns the tag list deserialized from the reply.
                List<ChannelInfoTag> listChan = JsonConvert.DeserializeObject<List<ChannelInfoTag>>(PostJsonAndHeader(url, ""));
                return listChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 小区列表
        /// </summary>
        /// <returns></returns>
        public List<Tab_Neighborhood> GetTab_NeighborhoodsList()
        {
            try
            {
                string cmd = "GetTab_NeighborhoodsList";
                string url = ServiceUrl + cmd;
                // Same empty-body pattern, deserialized into neighborhood records.
                List<Tab_Neighborhood> listChan = JsonConvert.DeserializeObject<List<Tab_Neighborhood>>(PostJsonAndHeader(url, ""));
                return listChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 高楼列表
        /// </summary>
        /// <returns></returns>
        public List<HighBuilding> GetHighBuildingsList()
        {
            try
            {
                string cmd = "GetHighBuildingsList";
                string url = ServiceUrl + cmd;
                // The server list is fetched first; local data below can only fill in ChanId on
                // these objects.
                List<HighBuilding> listChan = JsonConvert.DeserializeObject<List<HighBuilding>>(PostJsonAndHeader(url, ""));

                // Reads building.json as a relative path, resolved against the process working
                // directory; a missing file leaves content empty.
                string content = string.Empty;
                string bufferPath = "building.json";
                if (File.Exists(bufferPath))
                {
                    using (StreamReader sr = new StreamReader(bufferPath))
                    {
                        content = sr.ReadToEnd();
                    }
                }
                // When the file is missing or empty, the server list is returned unchanged.
                if (!string.IsNullOrEmpty(content))
                {
                    List<LayerPoint> points = JsonConvert.DeserializeObject<List<LayerPoint>>(content);
                    // For each building, searches the file's points for one whose pointId equals
                    // the building ID as text. The point's chanId is applied only when the
                    // building's ChanId is zero or negative. For example, building ID 7 with
                    // ChanId 0 and point {pointId "7", chanId "15"} ends with ChanId 15.
                    for (int i = 0; i < listChan.Count; i++)
                    {
                        for (int j = 0; j < points.Count; j++)
                        {
                            if (listChan[i].ID.ToString() == points[j].pointId && !(listChan[i].ChanId > 0))
                            {
                                // int.Parse throws on a non-numeric chanId; that exception is
                                // rethrown, so the whole call fails rather than skipping the
                                // point.
                                listChan[i].ChanId = int.Parse(points[j].chanId);
                                // A matched point is removed so it cannot be applied to another
                                // building. The break right after stops the inner loop, so the
                                // shortened list is never indexed past the removal.
                                points.Remove(points[j]);
                                break;
                            }
                        }
                    }
                }
                return listChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 小区所属楼宇标签绑定关系列表
        /// </summary>
        /// <returns></returns>
        public List<ChannelInfoTagDict> GetChannelInfoTagDictsList()
        {
            try
            {
                string cmd = "GetChannelInfoTagDictsList";
                string url = ServiceUrl + cmd;
                List<ChannelInfoTagDict> listChan = JsonConvert.DeserializeObject<List<ChannelInfoTagDict>>(PostJsonAndHeader(url, ""));
                return listChan;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears the building cache first and then refills it. If GetHighBuildingsList throws, the
        /// exception propagates after the clear and leaves the cache empty. When IDs repeat, the
        /// first building with an ID is kept.
        /// </summary>
        public void GetAllChannelTag()
        {
            ChannelCache.DictHighBuilding.Clear();
            List<HighBuilding> listHigh = GetHighBuildingsList();
            foreach (var high in listHigh)
            {
                if (!ChannelCache.DictHighBuilding.ContainsKey(high.ID))
                    ChannelCache.DictHighBuilding.Add(high.ID, high);
            }
        }

        #endregion

        #region 镜头标签

        /// <summary>
        /// 获取单个镜头标签
        /// </summary>
        /// <param name="id">镜头ID</param>
        /// <returns></returns>
        public List<ChannelMarker> GetChannelMarkersByChanID(int id)
        {
            try
            {
                string cmd = "GetChannelMarkersByChanID";
                string url = ServiceUrl + cmd;

                // The channel id is sent as plain text; any failure is logged and the method falls
                // through to return null.
                List<ChannelMarker> cmrList = JsonConvert.DeserializeObject<List<ChannelMarker>>(PostJsonAndHeader(url, id.ToString()));
                return cmrList;
            }
            catch (Exception ex)
            {
                Logger.Add("获取镜头标签信息失败", ex);
            }
            // Null on failure, as distinct from an empty list, which means the service returned no
            // markers.
            return null;
        }

        /// <summary>
        /// 添加镜头标签
        /// </summary>
        /// <param name="marker"></param>
        /// <returns></returns>
        public int AddMarker(ChannelMarker marker)
        {
            try
            {
                // The creator is stamped with the logged-in user name and the local time before
                // serializing, which overwrites any values the caller set on the same object.
                marker.CreateUser = SysConsts.userName;
                marker.CreatedTime = DateTime.Now;

                string cmd = "AddMarker";
                string url = ServiceUrl + cmd;
                string json = JsonConvert.SerializeObject(marker);
                int flag = int.Parse(PostJsonAndHeader(url, json));
                return flag;
            }
            catch (Exception ex)
            {
                Logger.Add("添加标签失败", ex);
            }
            // Returns -1 after a logged failure; on success it returns whatever integer the
            // service replied with.
            return -1;
        }

        /// <summary>
        /// 更新镜头标签
        /// </summary>
        /// <param name="marker"></param>
        /// <returns></returns>
        public int UpdateMarker(ChannelMarker marker)
        {
            try
            {
                // Looks up the cached copy by channel and marker ID. If it is found, its creator
                // and creation time replace the caller's values so an update keeps them; if it is
                // not found, the caller's values are sent.
                ChannelMarker cmRedis = ChannelCache.GetMakrerById(marker.BelongChanID, marker.ID);
                if (cmRedis != null)
                {
                    marker.CreateUser = cmRedis.CreateUser;
                    marker.CreatedTime = cmRedis.CreatedTime;
                }
                string cmd = "UpdateMarker";
                string url = ServiceUrl + cmd;
                string json = JsonConvert.SerializeObject(marker);
                int flag = int.Parse(PostJsonAndHeader(url, json));
                return flag;
            }
            catch (Exception ex)
            {
                Logger.Add("更新标签失败", ex);
            }
            return -1;
        }

        /// <summary>
        /// 删除镜头标签
        /// </summary>
        /// <param name="markerId"></param>
        /// <param name="belongChanID"></param>
        /// <returns></returns>
        public int DelMarker(int markerId, int belongChanID)
        {
            try
            {
                string cmd = "DelMarker";
                string url = ServiceUrl + cmd;
                // The marker id is posted as plain text, for example 42 as 42; -1 is returned
                // after a logged failure.
                int flag = int.Parse(PostJsonAndHeader(url, markerId.ToString()));
                return flag;
            }
            catch (Exception ex)
            {
                Logger.Add("删除标签失败", ex);
            }
            return -1;
        }


        /// <summary>
        /// 搜索标签
        /// </summary>
        /// <returns></returns>
        public List<ChannelMarker> SearchMarker(string searchtext)
        {
            try
            {
                string cmd = "SearchMarker";
                string url = ServiceUrl + cmd;
                // Serializing a string produces a quoted JSON string literal, so abc is posted as
                // "abc" with quotes and escaping.
                string json = JsonConvert.SerializeObject(searchtext);
                List<ChannelMarker> cmrs = JsonConvert.DeserializeObject<List<ChannelMarker>>(PostJsonAndHeader(url, json));
                return cmrs;
            }
            catch (Exception ex)
            {
                Logger.Add("标签搜索失败", ex);
            }
            return null;
        }


        #endregion

        #region 预置位

        /// <summary>
        /// 获取预置位
        /// </summary>
        public List<PresetInfo> GetPresetInfo(string id)
        {
            try
            {
                string cmd = "GetPresetInfo";
                string url = ServiceUrl + cmd;

                // The id string is posted as given, without JSON encoding, unlike SearchMarker's
                // text.
                List<PresetInfo> infos = JsonConvert.DeserializeObject<List<PresetInfo>>(PostJsonAndHeader(url, id));
                return infos;
            }
            catch (Exception ex)
            {
                Logger.Add("加载预置位信息失败", ex);
            }
            return null;
        }

        /// <summary>
        /// 更新预置位
        /// </summary>
        /// <param name="presetInfo"></param>
        /// <returns></returns>
        public PresetInfo UpdatePresetInfo(PresetInfo presetInfo)
        {
            try
            {
                string cmd = "UpdatePresetInfo";
                string url = ServiceUrl + cmd;

                // Returns the preset deserialized from the service reply, which is a separate
                // object from the one passed in.
                PresetInfo item = JsonConvert.DeserializeObject<PresetInfo>(PostJsonAndHeader(url, JsonConvert.SerializeObject(presetInfo)));
                return item;
            }
            catch (Exception ex)
            {
                Logger.Add("更新预置位信息失败", ex);
            }
            return null;
        }

        /// <summary>
        /// 删除预置位
        /// </summary>
        /// <param name="idList"></param>
        /// <returns></returns>
        public bool DeletePresetInfo(List<int> idList)
        {
            try
            {
                string cmd = "DeletePresetInfo";
                string url = ServiceUrl + cmd;
                string idListJson = JsonConvert.SerializeObject(idList);

                // The reply must be a JSON boolean; false is returned both for a false reply and
                // after a logged failure.
                bool result = JsonConvert.DeserializeObject<bool>(PostJsonAndHeader(url, idListJson));
                return result;
            }
            catch (Exception ex)
            {
                Logger.Add("删除预置位信息失败", ex);
            }
            return false;
        }

        /// <summary>
        /// 新增预置位
        /// </summary>
        /// <param name="presetInfos"></param>
        /// <returns></returns>
        public List<PresetInfo> InsertPresetInfo(List<PresetInfo> presetInfos)
        {
            try
            {
                string cmd = "InsertPresetInfo";
                string url = ServiceUrl + cmd;
                string json = JsonConvert.SerializeObject(presetInfos);

                // Returns the list the service sends back, which is deserialized from the reply
                // rather than being the input list.
                List<PresetInfo> result = JsonConvert.DeserializeObject<List<PresetInfo>>(PostJsonAndHeader(url, json));
                return result;
            }
            catch (Exception ex)
            {
                Logger.Add("添加预置位信息失败", ex);
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Posts an empty body and returns the gun-ball mappings; a failure is logged and null is
        /// returned.
        /// </summary>
        public List<GunBallCameraMapping> GetGunBallMapping()
        {
            try
            {
                string cmd = "GetGunBallMapping";
                string url = ServiceUrl + cmd;

                List<GunBallCameraMapping> infos = JsonConvert.DeserializeObject<List<GunBallCameraMapping>>(PostJsonAndHeader(url, ""));
                return infos;
            }
            catch (Exception ex)
            {
                Logger.Add("添加预置位信息失败", ex);
            }
            return null;
        }

        /// <summary>
        /// 镜头数据变更
        /// </summary>
        public void CacheUserDataInRedis(string userId, int order)
        {
            try
            {
                // The reply is ignored. Success is logged once the post returns, and a failure is
                // logged and swallowed, so the caller never sees an error.
                string cmd = "CacheUserDataInRedis";
                string url = ServiceUrl + cmd;
                JObject jsonObj = new JObject();
                jsonObj.Add("UserID", userId);
                jsonObj.Add("Order", order);

                PostJsonAndHeader(url, jsonObj.ToString());
                Logger.Add("更新用户缓存");
            }
            catch (Exception e)
            {
                Logger.Add("更新用户缓存失败",e);
            }
        }
    }
}
