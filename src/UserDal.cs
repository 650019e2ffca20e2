using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using DorriRo.Core.UtilityMethod;
using DorriRo.Log;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;

namespace DorriRo.Dal
{
    /// <summary>
    /// 用户数据操作类
    /// </summary>
    public class UserDal : BaseDAL
    {
        private static UserDal dal { get; set; }
        /// <summary>
        /// Creates the shared instance on first access and returns the same object afterwards.
        /// </summary>
        public static UserDal Instance
        {
            get
            {
                if (dal == null)
                {
                    dal = new UserDal();
                }
                return dal;
            }
        }

        #region withUserService
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="userName">登陆名</param>
        /// <param name="Password">密码</param>
        /// <returns>登录对象</returns>
        public UserLogin Login(string userName, string Password)
        {
            try
            {
                // The password is sent only after CommonMethod.Encrypt, never in the form the
                // caller passed.
                string encodePsw = CommonMethod.Encrypt(Password);
                //GetToken
                string cmd = "GetToken";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                var param = new JObject(new JProperty("userName", userName),
                                          new JProperty("password", encodePsw),
                                          new JProperty("ClientIP", CommonMethod.getMacAddr_Local()));
                var result = PostJson(url, param.ToString());
                UserLogin loginResult = JsonConvert.DeserializeObject<UserLogin>(result);
                // The null-conditional keeps logging working when the reply has no userInfo. A
                // null reply throws here and ends in the catch below.
                Logger.Add(String.Format("用户:{0}，登陆:{1}", loginResult.userInfo?.User_ID, loginResult.loginFlag));
                return loginResult;
            }
            catch (Exception ex)
            {
                // Failures never throw; they come back as a UserLogin with loginFlag false and the
                // exception text in loginMessage.
                UserLogin loginResult = new UserLogin();
                loginResult.loginFlag = false;
                loginResult.loginMessage = ex.Message;
                return loginResult;
            }
        }

        /// <summary>
        /// 更新用户最后登录信息
        /// </summary>
        /// <param name="UserID">用户ID</param>
        public void UpdateLastLogin(string UserID)
        {
            try
            {
                string cmd = "UpdateLastLogin";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                var param = new JObject(new JProperty("UserID", UserID),
                                          new JProperty("ClientIP", CommonMethod.getMacAddr_Local()));
                // The reply is ignored; exceptions are rethrown to the caller.
                PostJsonAndHeader(url, param.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 更新用户登录信息
        /// </summary>
        /// <param name="ip">客户端IP</param>
        /// <param name="UserID">用户ID</param>
        /// <returns>服务器更新成功返回true</returns>
        public bool UpdateUserLogin(string ip, string UserID)
        {
            string cmd = "UpdateLastLogin";
            string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
            var param = new JObject(new JProperty("UserID", UserID),
                                      new JProperty("ClientIP", ip));
            return PostJsonAndHeader(url, param.ToString()) == "true";
        }

        public List<UserInfo> GetAllUser()
        {
            try
            {
                string cmd = "GetAllUser";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // Empty body; the reply is parsed as a JSON array of users, and any exception is
                // rethrown.
                string response = PostJsonAndHeader(url, "");
                return JsonConvert.DeserializeObject<List<UserInfo>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public List<OrganizationInfo> GetAllOrg()
        {
            try
            {
                string cmd = "GetAllOrg";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // Empty body; the reply is parsed as a JSON array of organizations.
                string response = PostJsonAndHeader(url, "");
                return JsonConvert.DeserializeObject<List<OrganizationInfo>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public List<UserInfo> GetVUser()
        {
            try
            {
                string cmd = "GetVUser";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // Same request shape as GetAllUser, sent to the GetVUser command.
                string response = PostJsonAndHeader(url, "");
                return JsonConvert.DeserializeObject<List<UserInfo>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public List<OrganizationInfo> GetVORG()
        {
            try
            {
                string cmd = "GetVORG";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // Same request shape as GetAllOrg, sent to the GetVORG command.
                string response = PostJsonAndHeader(url, "");
                return JsonConvert.DeserializeObject<List<OrganizationInfo>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public List<UserRight> GetPermission(String UserID)
        {
            try
            {
                string cmd = "GetPermission";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // The user ID is wrapped in a JSON object with a single UserID field.
                var param = new JObject(new JProperty("UserID", UserID));
                string response = PostJsonAndHeader(url, param.ToString());
                return JsonConvert.DeserializeObject<List<UserRight>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取服务器列表信息
        /// </summary>
        /// <returns></returns>
        public List<ServerInfo> GetServer()
        {
            try
            {
                string cmd = "GetServer";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", SysConsts.LoginServerIP, SysConsts.LoginServerPort) + cmd;
                // Empty body; the reply is parsed into the list of ServerInfo entries.
                string response = PostJsonAndHeader(url, "");
                return JsonConvert.DeserializeObject<List<ServerInfo>>(response);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void ClearCache(string userId)
        {
            try
            {
                string cmd = "ClearCache";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", DorriRo.Model.Sys.SysConsts.LoginServerIP, DorriRo.Model.Sys.SysConsts.LoginServerPort) + cmd;
                // The user ID is posted as the raw body, not wrapped in JSON; failures are only
                // logged.
                PostJsonAndHeader(url,userId);
            }
            catch (Exception ex)
            {
                Logger.Add("清除缓存失败", ex);
            }
        }

        public void ClearUserCache(string userId)
        {
            try
            {
                string cmd = "ClearUserCache";
                string url = String.Format("http://{0}:{1}/api/Authenticate/", DorriRo.Model.Sys.SysConsts.LoginServerIP, DorriRo.Model.Sys.SysConsts.LoginServerPort) + cmd;
               
                // Same raw-body post as ClearCache, sent to ClearUserCache.
                PostJsonAndHeader(url, userId);
                // Logged only after the post returns without an exception; failures go to the
                // catch log instead.
                Logger.Add("清除用户缓存");
            }
            catch (Exception ex)
            {
                Logger.Add("清除缓存失败", ex);
            }
        }
        #endregion
    }
}
