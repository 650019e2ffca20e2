// 替身：/api/{Authenticate|Alarm|Channel|Storage|Update}/{动作} 的信封接口（见Program.cs）。
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DorriRo.Stubs
{
    public partial class PlatformServer
    {
        /// <summary>
        /// 集合 -> 使用它的通用动作（Add/Insert新增，Modify/Update按ID替换，Del/Delete按ID删除，其余为查询）
        /// </summary>
        private static readonly Dictionary<string, string> Sets = new Dictionary<string, string>
        {
            { "UserInfo", "GetAllUser GetVUser" },
            { "OrganizationInfo", "GetAllOrg GetVORG" },
            { "UserRight", "GetPermission" },
            { "AlarmType", "AddAlarmType DelAlarmType GetAlarmTypes GetAlarmTypeList ModifyAlarmType" },
            { "AlarmAction", "AddAlarmAction DelAlarmAction GetAlarmAction GetAlarmActionList ModifyAlarmAction" },
            { "AlarmMsg", "GetAlaramInfo" },
            { "EquipmentType", "GetEquipmentType" },
            { "EquipmentInfo", "GetEquipmentInfo AddEquipmentInfo ModifyEquipmentInfo DelEquipmentInfo" },
            { "AlarmStrategy", "GetAlarmStrategy GetAlarmStrategyList AddAlarmStrategy ModifyAlarmStrategy DelAlarmStrategy GetAlarmStrategyForUser" },
            { "AlarmScheme", "GetAlarmScheme AddAlarmScheme ModifyAlarmScheme DelAlarmScheme" },
            { "AlarmSubscribe", "GetAlarmSubscribe AddSubscribe DelSubscribe" },
            { "StepTemplate", "GetStepTemplate GetStepTemplateList AddStepTemplate ModifyStepTemplate DelStepTemplate" },
            { "StepItem", "GetStepItems" },
            { "AlarmStepItem", "GetItemByID" },
            { "SeenServer", "AddServerInfo DelServerInfo" },
            { "ChannelInfo", "List GetChannel GetChannelUpdate" },
            { "ChanGroupInfo", "GetAllChanGroup GetChanGroup" },
            { "DvrToRTSP", "GetDvrToRTSP" },
            { "ChanRecToStore", "GetChanToStore" },
            { "GroupTurn", "GetGroupTurn AddGroupTurn UpdateGroupTurn UpdateGroupTurnUserList DelGroupTurn" },
            { "ChanGroupForTurn", "AddChanGroup DelChanGroup" },
            { "ChannelInfoTag", "GetChannelInfoTalList" },
            { "Tab_Neighborhood", "GetTab_NeighborhoodsList" },
            { "HighBuilding", "GetHighBuildingsList" },
            { "ChannelInfoTagDict", "GetChannelInfoTagDictsList" },
            { "ChannelMarker", "GetChannelMarkersByChanID AddMarker UpdateMarker DelMarker" },
            { "PresetInfo", "GetPresetInfo InsertPresetInfo UpdatePresetInfo DeletePresetInfo" },
            { "GunBallCameraMapping", "GetGunBallMapping" }
        };

        /// <summary>
        /// 请求体为裸值时它所对应的字段（默认ID）
        /// </summary>
        private static readonly Dictionary<string, string> BareKeys = new Dictionary<string, string>
        {
            { "GetAlarmStrategyForUser", "UserID" },
            { "GetAlarmSubscribe", "SchemeID" },
            { "GetStepItems", "TemplateID" },
            { "GetItemByID", "AlarmID" },
            { "GetChannelMarkersByChanID", "BelongChanID" },
            { "GetPresetInfo", "ChanID" },
            { "DelChanGroup", "GroupTurnID" }
        };

        /// <summary>
        /// 返回新ID、返回变更行数的动作（其余增删改返回true/false）
        /// </summary>
        private const string IdResults = "AddGroupTurn AddMarker";
        private const string CountResults = "UpdateGroupTurn UpdateGroupTurnUserList DelGroupTurn AddChanGroup DelChanGroup UpdateMarker DelMarker";

        /// <summary>
        /// 信封接口：{success, result, statusCode, message}
        /// </summary>
        private JObject Envelope(string controller, string action, string authorization, JToken req)
        {
            bool open = action == "GetToken" || action == "GetVersion";
            if (!open && !tokens.Contains((authorization ?? "").Replace("Bearer ", "")))
            {
                return Answer(false, null, 401, "令牌无效，请重新登录");
            }
            Received.Add(controller + "/" + action);
            try
            {
                return Answer(true, Special(action, req) ?? Generic(action, req), 200, "");
            }
            catch (KeyNotFoundException ex)
            {
                return Answer(false, null, 404, ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                return Answer(false, null, 401, ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("请求处理失败：" + ex.Message);
                return Answer(false, null, 500, ex.Message);
            }
        }

        private static JObject Answer(bool success, JToken result, int statusCode, string message)
        {
            return new JObject { ["success"] = success, ["result"] = result, ["statusCode"] = statusCode, ["message"] = message };
        }

        /// <summary>
        /// 有自身规则的动作，其余返回null
        /// </summary>
        private JToken Special(string action, JToken req)
        {
            switch (action)
            {
                case "GetToken":
                    JToken user = Rows("UserInfo").FirstOrDefault(u => Text(u["User_Name"]) == Text(req["userName"]) && Text(u["User_Password"]) == Text(req["password"]));
                    if (user == null)
                    {
                        throw new UnauthorizedAccessException("用户名或密码错误");
                    }
                    return new JObject { ["loginFlag"] = true, ["loginMessage"] = "登录成功", ["userInfo"] = user.DeepClone(), ["token"] = NewToken() };
                case "UpdateLastLogin":
                    JToken login = Rows("UserInfo").FirstOrDefault(u => Text(u["User_ID"]) == Text(req["UserID"]));
                    if (login != null)
                    {
                        login["ClientIP"] = req["ClientIP"];
                    }
                    return login != null;
                case "GetServer":
                    return new JArray(Rows("ServerInfo").Select(s =>
                    {
                        JToken server = s.DeepClone();
                        server["IP"] = "127.0.0.1";
                        server["Port"] = Port;
                        return server;
                    }));
                case "ClearCache":
                case "ClearUserCache":
                case "CacheUserDataInRedis":
                    return true;
                case "GetVersion":
                    return Rows("UpdateFile").First;
                case "SetTemplateID":
                case "ExecuteAlarmItem":
                    JToken row = ById(action == "SetTemplateID" ? "AlarmStrategy" : "AlarmStepItem", req["ID"]);
                    if (row != null && action == "SetTemplateID")
                    {
                        row["TemplateID"] = req["TemplateID"];
                    }
                    else if (row != null)
                    {
                        row["Executed"] = true;
                    }
                    return row != null;
                case "GetChannelListNotOnLine":
                    return new JArray(Rows("ChannelInfo").Where(c => !(bool)c["OnLine"]).Select(c => c["ID"]));
                case "SearchMarker":
                    return new JArray(Rows("ChannelMarker").Where(m => Text(m["Name"]).Contains(Text(req))));
                case "UpdatePresetInfo":
                    return (bool)Generic(action, req) ? req : throw new KeyNotFoundException("预置位不存在：" + req["ID"]);
                case "MediaList":
                    DateTime start = DateTime.Parse(Text(req["StartTime"]));
                    DateTime end = DateTime.Parse(Text(req["EndTime"]));
                    return new JArray(Rows("RecordLog").Where(r => Text(r["DvrIP"]) == Text(req["DvrIP"]) && Text(r["ChanIndex"]) == Text(req["ChanIndex"])
                        && DateTime.Parse(Text(r["StartTime"])) < end && DateTime.Parse(Text(r["EndTime"])) > start));
            }
            return null;
        }

        /// <summary>
        /// 通用规则：增删改查
        /// </summary>
        private JToken Generic(string action, JToken req)
        {
            string set = Sets.Where(s => Named(s.Value, action)).Select(s => s.Key).FirstOrDefault();
            if (set == null)
            {
                throw new KeyNotFoundException("未知接口：" + action);
            }
            JArray rows = Rows(set);
            string key = BareKeys.ContainsKey(action) ? BareKeys[action] : "ID";
            int changed = 0;
            if (action.StartsWith("Add") || action.StartsWith("Insert"))
            {
                JArray added = new JArray((req as JArray ?? new JArray(req)).Select(r => Add(set, (JObject)r.DeepClone())));
                return action.StartsWith("Insert") ? added : Named(IdResults, action) ? added.Last["ID"] : Changed(action, added.Count);
            }
            if (action.StartsWith("Modify") || action.StartsWith("Update"))
            {
                JToken old = ById(set, req["ID"]);
                old?.Replace(req.DeepClone());
                return Changed(action, old == null ? 0 : 1);
            }
            if (action.StartsWith("Del"))
            {
                IEnumerable<JToken> values = req is JObject ? new[] { req["ID"] } : req as JArray ?? (IEnumerable<JToken>)new[] { req };
                foreach (string value in values.Select(Text))
                {
                    foreach (JToken row in rows.Where(r => Text(r[key]) == value).ToList())
                    {
                        row.Remove();
                        changed++;
                    }
                }
                return Changed(action, changed);
            }
            IEnumerable<JToken> hits = rows;
            if (req is JObject)
            {
                foreach (var filter in (JObject)req)
                {
                    string value = Text(filter.Value);
                    if (filter.Key != "StartIndex" && filter.Key != "EndIndex" && value != "" && value != "0")
                    {
                        hits = hits.Where(r => r[filter.Key] == null || Text(r[filter.Key]) == value);
                    }
                }
            }
            else if (Text(req) != "" && Text(req) != "0")
            {
                hits = hits.Where(r => Text(r[key]) == Text(req));
            }
            if (req is JObject && req["StartIndex"] != null)
            {
                int startIndex = (int)req["StartIndex"];
                int endIndex = (int)req["EndIndex"];
                List<JToken> all = hits.ToList();
                return new JObject { ["rows"] = new JArray(all.Skip(startIndex - 1).Take(endIndex - startIndex + 1)), ["total"] = all.Count };
            }
            return new JArray(hits.ToList());
        }

        private static JToken Changed(string action, int count)
        {
            return Named(CountResults, action) ? (JToken)count : count > 0;
        }

        /// <summary>
        /// 以空格分隔的动作名中是否有此动作
        /// </summary>
        private static bool Named(string names, string action)
        {
            return names.Split(' ').Contains(action);
        }

        /// <summary>
        /// 新增一行，ID取最大值加1
        /// </summary>
        private JObject Add(string set, JObject row)
        {
            JArray rows = Rows(set);
            row["ID"] = rows.Count == 0 ? 1 : rows.Max(r => (int)r["ID"]) + 1;
            rows.Add(row);
            return row;
        }

        private JToken ById(string set, JToken id)
        {
            return Rows(set).FirstOrDefault(r => Text(r["ID"]) == Text(id) && Text(id) != "");
        }
    }
}
