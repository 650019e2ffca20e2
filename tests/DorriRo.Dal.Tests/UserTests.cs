/*
 * Checks UserDal and UpdateDal against the shared platform fixture. The tests cover login results,
 * the errors raised with no token or an unknown token, user, org and permission lists, server
 * lookup by type, and cache-clearing calls. Tests that disturb shared state, by clearing the token
 * or stopping the server, restore it in finally so the rest of the collection keeps working.
 */
using System;
using System.Linq;
using DorriRo.Core.UtilityMethod;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using Xunit;

namespace DorriRo.Dal.Tests
{
    [Collection("platform")]
    public class UserTests
    {
        private readonly PlatformFixture fx;

        public UserTests(PlatformFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void CallBeforeSignIn_Throws()
        {
            // The token is nulled for this one call, and GetAllUser must throw a plain Exception
            // carrying the not-logged-in message.
            string token = UserCache.Token;
            UserCache.Token = null;
            try
            {
                Exception ex = Assert.Throws<Exception>(() => UserDal.Instance.GetAllUser());
                Assert.Equal("没有登录，当前操作为无效请求！", ex.Message);
            }
            finally
            {
                UserCache.Token = token;
            }
        }

        [Fact]
        public void Login_RightAndWrongPassword()
        {
            Assert.True(fx.Login.loginFlag);
            Assert.False(string.IsNullOrEmpty(fx.Login.token));
            Assert.Equal("1", fx.Login.userInfo.User_ID);
            // A wrong password does not throw. It returns loginFlag false with the server's 401
            // text in loginMessage.
            var wrong = UserDal.Instance.Login("admin", "bad");
            Assert.False(wrong.loginFlag);
            Assert.Equal("401:用户名或密码错误", wrong.loginMessage);
        }

        [Fact]
        public void UpdateLogin_RecordsClientAddress()
        {
            // UpdateLastLogin stores this machine's getMacAddr_Local value as ClientIP on the
            // second UserInfo entry. UpdateUserLogin stores the given address on the first entry
            // and returns false for an unknown user ID.
            UserDal.Instance.UpdateLastLogin("2");
            Assert.Equal(CommonMethod.getMacAddr_Local(), (string)fx.Server.Store["UserInfo"][1]["ClientIP"]);
            Assert.True(UserDal.Instance.UpdateUserLogin("127.0.0.9", "1"));
            Assert.Equal("127.0.0.9", (string)fx.Server.Store["UserInfo"][0]["ClientIP"]);
            Assert.False(UserDal.Instance.UpdateUserLogin("127.0.0.9", "99"));
        }

        [Fact]
        public void UsersOrgsAndRights()
        {
            Assert.Equal(new[] { "admin", "operator" }, UserDal.Instance.GetAllUser().Select(u => u.User_Name));
            Assert.Equal(new[] { "admin", "operator" }, UserDal.Instance.GetVUser().Select(u => u.User_Name));
            Assert.Equal(new[] { "总部", "城东分局" }, UserDal.Instance.GetAllOrg().Select(o => o.Org_Name));
            Assert.Equal(2, UserDal.Instance.GetVORG().Count);
            // User 2 holds only right 3.
            var rights = UserDal.Instance.GetPermission("2");
            Assert.Equal(new[] { 3 }, rights.Select(r => r.ID));
        }

        [Fact]
        public void ServerList_ResolvesEveryServiceToStandIn()
        {
            // Three servers are listed, and each of the three looked-up types resolves to the
            // fixture's address and port.
            Assert.Equal(3, UserDal.Instance.GetServer().Count);
            foreach (ushort type in new[] { (ushort)PlatFormType.Web, (ushort)PlatFormType.XSystem, DeviceTypeService.识别服务 })
            {
                var server = ServerInfoCache.GetServerInfo(type);
                Assert.Equal("127.0.0.1", server.IP);
                Assert.Equal(fx.Port, server.Port);
            }
        }

        [Fact]
        public void ClearCaches_ReachServer()
        {
            fx.Server.Received.Clear();
            UserDal.Instance.ClearCache("1");
            UserDal.Instance.ClearUserCache("1");
            Assert.Equal(new[] { "Authenticate/ClearCache", "Authenticate/ClearUserCache" }, fx.Server.Received);
        }

        [Fact]
        public void GetVersion_ReadsIniAndNullWhenNothingListens()
        {
            // With the server stopped, GetVersion returns null instead of throwing, and the server
            // is started again in finally for later tests.
            Assert.Equal("2.3.1", new UpdateDal().GetVersion().Version);
            fx.Server.Stop();
            try
            {
                Assert.Null(new UpdateDal().GetVersion());
            }
            finally
            {
                fx.Server.Start();
            }
        }

        [Fact]
        public void UnknownToken_Throws401WithServerMessage()
        {
            PlatformFixture.WithBadToken(() =>
            {
                // An unknown token makes the call throw with the server's 401 message, unlike the
                // local message raised when there is no token at all.
                Exception ex = Assert.Throws<Exception>(() => UserDal.Instance.GetAllUser());
                Assert.Equal("401:令牌无效，请重新登录", ex.Message);
            });
        }
    }
}
