/*
 * Provides the client-side data access for the alarm module: each method posts JSON to one fixed
 * endpoint under a single base address and turns the reply into model objects. Every request goes
 * through the inherited PostJsonAndHeader, which attaches the login token and unwraps the server's
 * result envelope, so a user must be logged in before any method here is used. Write operations
 * return true only when the unwrapped reply is the text "true", and reads deserialize the reply
 * into a list or a Paging page. Alarm types and equipment types are cached on the shared instance,
 * and the alarm type cache is emptied by each alarm type write so the next full read fetches it
 * again. Failures from the transport or from deserialization reach the caller unchanged in every
 * method except AddServerInfo.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using DorriRo.Core.UtilityMethod;
using DorriRo.Model.Alarm;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;

namespace DorriRo.Dal
{
    /// <summary>
    /// 报警数据接口
    /// </summary>
    public class AlarmDal : BaseDAL
    {
        #region 修改报警接口链接到server.loginIP与Port

        private static readonly string ServiceUrl = string.Format("http://{0}:{1}/api/Alarm/", SysConsts.LoginServerIP, SysConsts.LoginServerPort);

        /// <summary>
        /// 静态实例，单一原则
        /// </summary>
        private static AlarmDal dal { get; set; }

        /// <summary>
        /// 静态对象
        /// </summary>
        public static AlarmDal Instance
        {
            get
            {
                // The object is created on the first read of Instance and the same one is returned
                // on every later read, so the caches held in its fields are shared by every caller
                // that goes through Instance.
                if (dal == null)
                {
                    dal = new AlarmDal();
                }
                return dal;
            }
        }
        #endregion

        /// <summary>
        /// Lookup of equipment types keyed by ID, filled on demand by DictEquType from the list
        /// that GetEquipmentType returns.
        /// </summary>
        private Dictionary<int, EquipmentType> dictEquType = new Dictionary<int, EquipmentType>();

        /// <summary>
        /// Cache behind GetEquipmentType. Nothing in this class resets it, so once a non-empty list
        /// is loaded it is returned for the life of the instance.
        /// </summary>
        private List<EquipmentType> lstEquipmentType;
        public Dictionary<int, EquipmentType> DictEquType
        {
            get 
            {
                // The dictionary is rebuilt only while it has no entries; if the server returns no
                // types, each access calls GetEquipmentType again.
                if (dictEquType.Count == 0)
                {
                    List<EquipmentType> lstEquType = GetEquipmentType();
                    foreach (var item in lstEquType)
                    {
                        // Entries with a repeated ID are skipped, so the first one in server order
                        // wins. For IDs 3, 3 and 4 the dictionary ends with two keys, and key 3
                        // holds the first of the two type 3 objects.
                        if (!dictEquType.ContainsKey(item.ID))
                        {
                            dictEquType.Add(item.ID, item);
                        }
                    }
                }
                // The same dictionary object is returned on every access, so all callers share it,
                // along with any entries they add or remove.
                return dictEquType; 
            }
        }

        /// <summary>
        /// 添加报警类型
        /// </summary>
        /// <param name="alarm"></param>
        /// <returns></returns>
        public bool AddAlarmType(AlarmType alarm)
        {
            try
            {
                string address = "AddAlarmType";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(alarm);
                // PostJsonAndHeader lowercases boolean results, so a server answer of True still
                // compares equal to "true"; any other text gives false.
                var res = PostJsonAndHeader(url, data) == "true";
                // Clearing the cache makes the next GetAlarmTypes() call fetch the list again.
                // This runs whenever the post returned, even when the reply was "false", but is
                // skipped when the post throws.
                lstAlarmType = null;
                return res;
            }
            catch (Exception)
            {
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the failure exactly as PostJsonAndHeader or JsonConvert raised it; most
                // methods below use the same pattern.
                throw;
            }
        }

        /// <summary>
        /// 删除报警类型
        /// </summary>
        /// <param name="alarm"></param>
        /// <returns></returns>
        public bool DelAlarmType(AlarmType alarm)
        {
            try
            {
                string address = "DelAlarmType";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(alarm);
                var res = PostJsonAndHeader(url, data) == "true";
                // As in AddAlarmType, the cached full list is dropped so that the deleted type no
                // longer appears in the next GetAlarmTypes() result.
                lstAlarmType = null;
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警类型
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public Paging<AlarmType> GetAlarmTypes(int startIndex, int endIndex)
        {
            try
            {
                string address = "GetAlarmTypes";
                string url = ServiceUrl + address;
                // The paging window is sent as a JSON object; for example, GetAlarmTypes(0, 20)
                // posts an object with StartIndex 0 and EndIndex 20.
                var parms = new JObject();
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                // PostJsonAndHeader throws when no token is cached or when the envelope reports
                // failure; otherwise res is the envelope's result text, which must be JSON for a
                // Paging of alarm types.
                string res = PostJsonAndHeader(url, parms.ToString());
                // The page is returned as deserialized; this paged read neither fills nor checks
                // the lstAlarmType cache.
                var result = JsonConvert.DeserializeObject<Paging<AlarmType>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警类型(全部)
        /// </summary>
        /// <returns></returns>
        public List<AlarmType> GetAlarmTypes()
        {
            // The full list is fetched only when IsEmpty reports the cache as empty, and the
            // loaded list is then served until an add, delete or modify of an alarm type sets the
            // field to null.
            if (lstAlarmType.IsEmpty())
            {
                try
                {
                    string address = "GetAlarmTypeList";
                    string url = ServiceUrl + address;
                    // The body is an empty string, so no filter is sent.
                    string res = PostJsonAndHeader(url, "");
                    // The deserialized list becomes the cache, and later calls return this same
                    // list object, so changes a caller makes to it are seen by other callers until
                    // the cache is cleared.
                    lstAlarmType = JsonConvert.DeserializeObject<List<AlarmType>>(res);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return lstAlarmType;
        }
        /// <summary>
        /// Cache for GetAlarmTypes(), shared through the singleton and set to null by AddAlarmType,
        /// DelAlarmType and ModifyAlarmType.
        /// </summary>
        private List<AlarmType> lstAlarmType;

        /// <summary>
        /// 修改报警类型
        /// </summary>
        /// <param name="alarm"></param>
        /// <returns></returns>
        public bool ModifyAlarmType(AlarmType alarm)
        {
            try
            {
                string address = "ModifyAlarmType";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(alarm);
                var res = PostJsonAndHeader(url, data) == "true";
                // The same invalidation as in AddAlarmType, so the modified type shows up on the
                // next full read.
                lstAlarmType = null;
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加报警动作
        /// </summary>
        /// <param name="actionModel"></param>
        /// <returns></returns>
        public bool AddAlarmAction(AlarmAction actionModel)
        {
            try
            {
                string address = "AddAlarmAction";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(actionModel);
                // Alarm actions are not cached, so this write, like the other action writes,
                // clears nothing.
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除报警动作
        /// </summary>
        /// <param name="actionModel"></param>
        /// <returns></returns>
        public bool DelAlarmAction(AlarmAction actionModel)
        {
            try
            {
                string address = "DelAlarmAction";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(actionModel);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警动作
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public Paging<AlarmAction> GetAlarmAction(int startIndex, int endIndex)
        {
            try
            {
                string address = "GetAlarmAction";
                string url = ServiceUrl + address;
                JObject parms = new JObject();
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                // The same StartIndex and EndIndex body as the paged alarm type read, deserialized
                // into a page of actions.
                string res = PostJsonAndHeader(url, parms.ToString());
                var result = JsonConvert.DeserializeObject<Paging<AlarmAction>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警提示信息
        /// </summary>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public Paging<AlarmMsg> GetAlarmInfo(SearchAlarmPara searchParam)
        {
            try
            {
                string address = "GetAlaramInfo";
                string url = ServiceUrl + address;
                // The whole search object is serialized, so its properties travel as the fields of
                // the request body.
                string s = JsonConvert.SerializeObject(searchParam);
                string res = PostJsonAndHeader(url, s);
                var result = JsonConvert.DeserializeObject<Paging<AlarmMsg>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警动作列表
        /// </summary>
        /// <returns></returns>
        public List<AlarmAction> GetAlarmAction()
        {
            try
            {
                string address = "GetAlarmActionList";
                string url = ServiceUrl + address;
                // All actions come back in one request, with no caching, so each call goes to the
                // server.
                string res = PostJsonAndHeader(url, "");
                var result = JsonConvert.DeserializeObject<List<AlarmAction>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改报警动作
        /// </summary>
        /// <returns></returns>
        public bool ModifyAlarmAction(AlarmAction actionModel)
        {
            try
            {
                string address = "ModifyAlarmAction";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(actionModel);
                // The result is true only when the lowercased reply is exactly "true".
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取设备分类信息
        /// </summary>
        /// <returns></returns>
        public List<EquipmentType> GetEquipmentType()
        {
            try
            {
                // Fetched only while IsEmpty reports the cache as empty. DictEquType builds its
                // lookup from the list returned here, so both views hold the same EquipmentType
                // objects.
                if (lstEquipmentType.IsEmpty())
                {
                    string address = "GetEquipmentType";
                    string url = ServiceUrl + address;
                    string res = PostJsonAndHeader(url, "");
                    lstEquipmentType = JsonConvert.DeserializeObject<List<EquipmentType>>(res);
                }
                // The cached list object itself is returned, so callers share it with each other
                // and with DictEquType's source.
                return lstEquipmentType;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public Paging<EquipmentInfo> GetEquipmentInfo(int type, int startIndex, int endIndex)
        {
            try
            {
                string address = "GetEquipmentInfo";
                string url = ServiceUrl + address;
                var parms = new JObject();
                // The equipment type ID is sent along with the window. For example, type 2 with
                // indexes 0 and 10 posts EquipmentType 2, StartIndex 0 and EndIndex 10.
                parms.Add("EquipmentType", type);
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                string res = PostJsonAndHeader(url, parms.ToString());
                var result = JsonConvert.DeserializeObject<Paging<EquipmentInfo>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加设备信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AddEquipmentInfo(EquipmentInfo info)
        {
            try
            {
                string address = "AddEquipmentInfo";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(info);
                // Writes to equipment records leave lstEquipmentType and dictEquType untouched,
                // since those hold equipment types.
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改设备信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool ModifyEquipmentInfo(EquipmentInfo info)
        {
            try
            {
                string address = "ModifyEquipmentInfo";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(info);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除设备信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool DelEquipmentInfo(EquipmentInfo info)
        {
            try
            {
                string address = "DelEquipmentInfo";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(info);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警策略
        /// </summary>
        /// <returns></returns>
        public Paging<AlarmStrategy> GetAlarmStrategy(int startIndex, int endIndex)
        {
            try
            {
                string address = "GetAlarmStrategy";
                string url = ServiceUrl + address;
                var parms = new JObject();
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                string res = PostJsonAndHeader(url, parms.ToString());
                // The same paged pattern as the other windowed reads, deserialized into a page of
                // strategies.
                var result = JsonConvert.DeserializeObject<Paging<AlarmStrategy>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取所有报警策略
        /// </summary>
        /// <returns></returns>
        public List<AlarmStrategy> GetAlarmStrategy()
        {
            try
            {
                string address = "GetAlarmStrategyList";
                string url = ServiceUrl + address;
                string res = PostJsonAndHeader(url, "");
                // Every strategy in one request, uncached.
                var result = JsonConvert.DeserializeObject<List<AlarmStrategy>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加报警策略
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddAlarmStrategy(AlarmStrategy model)
        {
            try
            {
                string address = "AddAlarmStrategy";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改报警策略
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool ModifyAlarmStrategy(AlarmStrategy model)
        {
            try
            {
                string address = "ModifyAlarmStrategy";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除报警策略
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool DelAlarmStrategy(AlarmStrategy model)
        {
            try
            {
                string address = "DelAlarmStrategy";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 设置报警模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SetTemplateID(AlarmStrategy model)
        {
            try
            {
                string address = "SetTemplateID";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                // The whole AlarmStrategy is serialized and posted, as in the other strategy
                // writes, and only the server's true or false reply comes back.
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 根据用户ID筛选出报警策略
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public List<AlarmStrategy> GetAlarmStrategyForUser(string UserID)
        {
            try
            {
                string address = "GetAlarmStrategyForUser";
                string url = ServiceUrl + address;
                // The user ID is posted as the raw body text and is not wrapped in a JSON object,
                // so a value abc goes out as abc with no quotes.
                string res = PostJsonAndHeader(url, UserID);
                var result = JsonConvert.DeserializeObject<List<AlarmStrategy>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警方案
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public Paging<AlarmScheme> GetAlarmScheme(int startIndex, int endIndex)
        {
            try
            {
                string address = "GetAlarmScheme";
                string url = ServiceUrl + address;
                var parms = new JObject();
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                string res = PostJsonAndHeader(url, parms.ToString());
                var result = JsonConvert.DeserializeObject<Paging<AlarmScheme>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加报警方案
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddAlarmScheme(AlarmScheme model)
        {
            try
            {
                string address = "AddAlarmScheme";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改报警方案
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool ModifyAlarmScheme(AlarmScheme model)
        {
            try
            {
                string address = "ModifyAlarmScheme";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除报警方案
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool DelAlarmScheme(AlarmScheme model)
        {
            try
            {
                string address = "DelAlarmScheme";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 根据方案 ID 查询 
        /// </summary>
        /// <param name="SchemeID"></param>
        /// <returns></returns>
        public List<AlarmSubscribe> GetAlarmSubscribe(int SchemeID)
        {
            try
            {
                string address = "GetAlarmSubscribe";
                string url = ServiceUrl + address;
                // The scheme ID is sent as its decimal text, so 12 becomes the body 12, and the
                // reply is deserialized as a plain list rather than a page.
                string res = PostJsonAndHeader(url, SchemeID.ToString());
                var result = JsonConvert.DeserializeObject<List<AlarmSubscribe>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加订阅
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddSubscribe(AlarmSubscribe model)
        {
            try
            {
                string address = "AddSubscribe";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                // The reply is held in s before the comparison; the result is the same as in the
                // one-line form used by the other writes.
                string s = PostJsonAndHeader(url, data);
                var res = s == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除订阅
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool DelSubscribe(AlarmSubscribe model)
        {
            try
            {
                string address = "DelSubscribe";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取报警处理步骤模板
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public Paging<StepTemplate> GetStepTemplate(int startIndex, int endIndex)
        {
            try
            {
                string address = "GetStepTemplate";
                string url = ServiceUrl + address;
                var parms = new JObject();
                parms.Add("StartIndex", startIndex);
                parms.Add("EndIndex", endIndex);
                string res = PostJsonAndHeader(url, parms.ToString());
                var result = JsonConvert.DeserializeObject<Paging<StepTemplate>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取所有报警处理步骤模板
        /// </summary>
        /// <returns></returns>
        public List<StepTemplate> GetStepTemplate()
        {
            try
            {
                string address = "GetStepTemplateList";
                string url = ServiceUrl + address;
                string res = PostJsonAndHeader(url, "");
                var result = JsonConvert.DeserializeObject<List<StepTemplate>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 按模型ID查询具体步骤
        /// </summary>
        /// <param name="templateID"></param>
        /// <returns></returns>
        public System.Collections.ObjectModel.ObservableCollection<StepItem> GetStepItems(int templateID)
        {
            try
            {
                string address = "GetStepItems";
                string url = ServiceUrl + address;
                // The template ID goes out as plain text; the flat list in the reply is turned
                // into a tree below.
                string res = PostJsonAndHeader(url, templateID.ToString());
                var result = JsonConvert.DeserializeObject<List<StepItem>>(res);
                System.Collections.ObjectModel.ObservableCollection<StepItem> lst = new System.Collections.ObjectModel.ObservableCollection<StepItem>();
                // Only items with ParentID 0 become roots, and each root gets its descendants from
                // FindChild before it is added. An item whose ParentID is neither 0 nor the ID of
                // another item in the list falls under no root and is left out of the result.
                foreach (var item in result)
                {
                    if (item.ParentID == 0)
                    {
                        // For items A (ID 1, ParentID 0), B (ID 2, ParentID 1) and C (ID 3,
                        // ParentID 1), the result holds A alone, with B and C in A.StepChildItem
                        // in list order.
                        FindChild(item, result);
                        lst.Add(item);
                    }
                }
                // A new collection of roots is built on every call; nothing here is cached.
                return lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取所有步骤
        /// </summary>
        /// <returns></returns>
        public List<StepItem> GetStepItems()
        {
            try
            {
                string address = "GetStepItems";
                string url = ServiceUrl + address;
                // Posts the text 0 to the same endpoint as GetStepItems(int) and returns the reply
                // as a flat list, without building the parent-child tree.
                string res = PostJsonAndHeader(url, "0");
                var result = JsonConvert.DeserializeObject<List<StepItem>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Attaches each item whose ParentID equals parentItem.ID to parentItem.StepChildItem,
        /// depth first. Every call scans the whole list, so building a tree of n items takes on the
        /// order of n times n comparisons.
        /// </summary>
        private void FindChild(StepItem parentItem, List<StepItem> list)
        {
            foreach (var item in list)
            {
                if (item.ParentID == parentItem.ID)
                {
                    // The child collection is created only when a first child is found, so a leaf
                    // keeps whatever StepChildItem value it had after deserialization.
                    if (parentItem.StepChildItem == null) parentItem.StepChildItem = new System.Collections.ObjectModel.ObservableCollection<StepItem>();
                    // The child's own subtree is built before the child is added, so each item is
                    // complete when it appears in its parent's collection.
                    FindChild(item, list);
                    parentItem.StepChildItem.Add(item);
                }
            }
        }

        /// <summary>
        /// 新增报警处理步骤模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddStepTemplate(StepTemplate model)
        {
            try
            {
                string address = "AddStepTemplate";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改报警处理步骤模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool ModifyStepTemplate(StepTemplate model)
        {
            try
            {
                string address = "ModifyStepTemplate";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除报警处理步骤模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool DelStepTemplate(StepTemplate model)
        {
            try
            {
                string address = "DelStepTemplate";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(model);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 根据报警ID查询具体步骤
        /// </summary>
        /// <param name="AlarmID"></param>
        /// <returns></returns>
        public List<AlarmStepItem> GetItemByID(int AlarmID)
        {
            try
            {
                string address = "GetItemByID";
                string url = ServiceUrl + address;
                // The alarm ID is sent as plain text, so 7 becomes the body 7, and the reply is
                // read as a list of step items.
                string res = PostJsonAndHeader(url, AlarmID.ToString());
                var result = JsonConvert.DeserializeObject<List<AlarmStepItem>>(res);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 执行报警处理步骤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool ExecuteAlarmItem(AlarmStepItem item)
        {
            try
            {
                string address = "ExecuteAlarmItem";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(item);
                // Only the server's true or false reply comes back; no updated step item is
                // returned.
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改服务器状态（已看）
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AddServerInfo(ServerInfo info)
        {
            try
            {
                string address = "AddServerInfo";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(info);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                // In this method alone a failure is turned into false, including the not-logged-in
                // exception and any server error, so callers cannot tell a failed request from a
                // false reply.
                return false;
            }
        }

        /// <summary>
        /// 修改服务器状态（已看）
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool DelServerInfo(ServerInfo info)
        {
            try
            {
                string address = "DelServerInfo";
                string url = ServiceUrl + address;
                var data = JsonConvert.SerializeObject(info);
                var res = PostJsonAndHeader(url, data) == "true";
                return res;
            }
            catch (Exception)
            {
                // Here, as in the other methods, failures are rethrown, even though AddServerInfo
                // posts the same ServerInfo type and returns false instead.
                throw;
            }
        }
    }
}
