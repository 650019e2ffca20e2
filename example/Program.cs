/*
 * Logs in with the user name and password from the command line, falling back to built-in defaults
 * when none are given. On success it fills the user and server caches, then lists all users, the
 * current user's permissions and the server version. The process returns 1 when login fails and 0
 * otherwise.
 */
using System;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;

namespace DorriRo.Example
{
    /// <summary>
    /// 示例：登录平台替身，按客户端的方式填写缓存，再调用几个数据接口
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            string userName = args.Length > 0 ? args[0] : "admin";
            string password = args.Length > 1 ? args[1] : "123456";
            // All addresses are assigned before the first UserDal call, so every request below is
            // made with these values.
            SysConsts.LoginServerIP = "127.0.0.1";
            SysConsts.LoginServerPort = 5080;
            SysConsts.AnalyseServerIP = "127.0.0.1";
            SysConsts.AnalyseServerPort = 5080;
            SysConsts.NLPServiceUrl = "http://127.0.0.1:5080/analyse/analyseText";

            UserLogin login = UserDal.Instance.Login(userName, password);
            if (!login.loginFlag)
            {
                Console.WriteLine("登录失败：" + login.loginMessage);
                return 1;
            }
            // The caches are filled only after loginFlag is confirmed, so a failed login leaves
            // them untouched.
            UserCache.Token = login.token;
            UserCache.User = login.userInfo;
            SysConsts.userName = userName;
            ServerInfoCache.ServerList = UserDal.Instance.GetServer();
            Console.WriteLine("登录成功：{0}（ID {1}），服务器 {2} 台", login.userInfo.User_Name, login.userInfo.User_ID, ServerInfoCache.ServerList.Count);

            foreach (UserInfo user in UserDal.Instance.GetAllUser())
            {
                Console.WriteLine("用户：{0} {1}", user.User_ID, user.User_Name);
            }
            foreach (UserRight right in UserDal.Instance.GetPermission(login.userInfo.User_ID))
            {
                Console.WriteLine("权限：{0}", right.Name);
            }
            UpdateFile version = new UpdateDal().GetVersion();
            // A null version result is printed as a placeholder instead of ending the run.
            Console.WriteLine("服务器版本：{0}", version == null ? "（无法获取）" : version.Version);
            return 0;
        }
    }
}
