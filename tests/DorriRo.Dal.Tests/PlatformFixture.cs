/*
 * Starts one in-process PlatformServer on the port read from WebUpdate.ini and points every server
 * address the library uses at it. It then logs in as admin and fills the user and server caches
 * the way the client does, and stops the server on dispose. The PlatformCollection definition
 * makes xUnit build it once for all classes in the "platform" collection. Its static helpers swap
 * the token for the length of one action and read the library's log file.
 */
using System;
using System.IO;
using DorriRo.Core.UtilityMethod;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;
using DorriRo.Stubs;
using Xunit;

namespace DorriRo.Dal.Tests
{
    /// <summary>
    /// 在进程内启动平台替身（端口取WebUpdate.ini），按客户端的方式登录一次并填写缓存
    /// </summary>
    public class PlatformFixture : IDisposable
    {
        public PlatformServer Server { get; }
        public UserLogin Login { get; }
        public int Port { get; }

        public PlatformFixture()
        {
            // The addresses are set before the server starts and before the login runs. The token
            // and user are cached before GetServer, because calls made with no cached token throw.
            Port = int.Parse(IniFile.WebUpdateConfig.IniReadValue("UpdateServer", "ServerPort"));
            SysConsts.LoginServerIP = "127.0.0.1";
            SysConsts.LoginServerPort = Port;
            SysConsts.AnalyseServerIP = "127.0.0.1";
            SysConsts.AnalyseServerPort = Port;
            SysConsts.NLPServiceUrl = string.Format("http://127.0.0.1:{0}/analyse/analyseText", Port);
            Server = new PlatformServer(Port);
            Server.Start();
            Login = UserDal.Instance.Login("admin", "123456");
            UserCache.Token = Login.token;
            UserCache.User = Login.userInfo;
            SysConsts.userName = "admin";
            ServerInfoCache.ServerList = UserDal.Instance.GetServer();
        }

        /// <summary>
        /// 以服务器不认识的令牌执行
        /// </summary>
        public static void WithBadToken(Action action)
        {
            // The real token is put back in finally, so an assertion failing inside the action
            // cannot leave later tests with the bad token.
            string token = UserCache.Token;
            UserCache.Token = "not-issued";
            try
            {
                action();
            }
            finally
            {
                UserCache.Token = token;
            }
        }

        /// <summary>
        /// 库写入的日志
        /// </summary>
        public static string LogText()
        {
            // Each call reads the whole file again; callers compare lengths to find new text.
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Log", "DorriRo.log"));
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("platform")]
    public class PlatformCollection : ICollectionFixture<PlatformFixture>
    {
    }
}
