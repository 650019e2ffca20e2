/*
 * Tests WebAPIDal and SearchVedioStructInfo against the shared fixture: web tokens, text messages,
 * picture URLs and bytes, text analysis, and paged search of structured records. xUnit builds a
 * new instance for each test, so the constructor fills ChannelCache.ChannelDic with every channel
 * user 1 sees before each one runs. Failure cases aim one address or token at a port or value
 * nothing answers and put it back afterwards. They check that the call then returns null, an empty
 * string or a fixed message instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using DorriRo.DataCache;
using DorriRo.Model.Dal;
using DorriRo.Model.Record;
using DorriRo.Model.SpeechRecognition;
using DorriRo.Model.Sys;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DorriRo.Dal.Tests
{
    [Collection("platform")]
    public class WebApiTests
    {
        private readonly PlatformFixture fx;
        private readonly WebAPIDal dal = WebAPIDal.Instance;

        public WebApiTests(PlatformFixture fx)
        {
            this.fx = fx;
            foreach (var channel in ChannelDal.Instance.GetChannel("1", "", 0))
            {
                ChannelCache.ChannelDic[channel.ID] = channel;
            }
        }

        [Fact]
        public void WebTokens()
        {
            // Clearing WebToken first shows that GetToken(false) fetches a token and stores it in
            // UserCache.WebToken. A token fetched with the other user's credentials differs from
            // it.
            UserCache.WebToken = null;
            string token = dal.GetToken(false);
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, UserCache.WebToken);
            string other = dal.GetToken("operator", "888888");
            Assert.False(string.IsNullOrEmpty(other));
            Assert.NotEqual(token, other);
            Assert.False(string.IsNullOrEmpty(SearchVedioStructInfo.CreateInster().GetToken()));
        }

        [Fact]
        public void TextMessage_SentTooLongAndRefused()
        {
            // A sent message comes back containing the phone number and is stored with its text as
            // the last Message entry.
            Assert.Contains("13800000000", dal.SendMessageCallToAlaramUser("13800000000", "东门报警，请处理"));
            Assert.Equal("东门报警，请处理", (string)fx.Server.Store["Message"].Last["message_content"]);
            int sent = fx.Server.Store["Message"].Count;
            // A 200-character text is refused with "字段超长", and the store count shows nothing was
            // added.
            Assert.Equal("字段超长", dal.SendMessageCallToAlaramUser("13800000000", new string('长', 200)));
            Assert.Equal(sent, fx.Server.Store["Message"].Count);
            // An unrecognised web token yields "发送消息异常". WebToken is reset to null afterwards so
            // the next GetToken fetches a fresh one.
            UserCache.WebToken = "not-issued";
            Assert.Equal("发送消息异常", dal.SendMessageCallToAlaramUser("13800000000", "测试"));
            UserCache.WebToken = null;
        }

        [Fact]
        public void Pictures_UrlAndBytes()
        {
            // The lookup by code and the lookup by channel ID 1 resolve to the same picture URL,
            // and every byte read equals blank.png in the output directory.
            string url = string.Format("http://127.0.0.1:{0}/picture/C0001", fx.Port);
            byte[] blank = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png"));
            Assert.Equal(url, dal.GetImgUrl("C0001"));
            Assert.Equal(url, dal.GetImageUrl(1));
            Assert.Equal(blank, dal.GetImgBuffer("C0001"));
            Assert.Equal(blank, dal.GetImageBufferByChanID(1));
            Assert.Equal(blank, dal.GetImageFromResponse(url));
        }

        [Fact]
        public void Pictures_UnknownChannelGivesEmpty()
        {
            // Unknown codes and channel IDs give an empty URL and null bytes, not an exception.
            Assert.Equal("", dal.GetImgUrl("C9999"));
            Assert.Equal("", dal.GetImageUrl(99));
            Assert.Null(dal.GetImgBuffer("C9999"));
            Assert.Null(dal.GetImageBufferByChanID(99));
        }

        [Fact]
        public void Analyse_EachSkillAndServiceDown()
        {
            // Each phrase maps to one skill: a place name gives SearchData with channels 1 and 2,
            // a bare number gives SerialNumber, and a close command gives CloseChannel with the
            // number from the phrase.
            AnalyzeResult search = dal.GetAnalyseResult("东门");
            Assert.Equal(SkillCategory.SearchData, search.skillCategory);
            Assert.Equal(new[] { 1, 2 }, search.ChannelList.Select(c => c.ID));
            AnalyzeResult serial = dal.GetAnalyseResult("3");
            Assert.Equal(SkillCategory.SerialNumber, serial.skillCategory);
            Assert.Equal(3, serial.Number);
            AnalyzeResult close = dal.GetAnalyseResult("关闭5号画面");
            Assert.Equal(SkillCategory.CloseChannel, close.skillCategory);
            Assert.Equal(5, close.Number);
            // Nothing listens on port 1, so the analysis call fails and null is expected; the
            // fixture port is restored in finally.
            SysConsts.AnalyseServerPort = 1;
            try
            {
                Assert.Null(dal.GetAnalyseResult("东门"));
            }
            finally
            {
                SysConsts.AnalyseServerPort = fx.Port;
            }
        }

        [Fact]
        public void LanguageService_AnswerOrEmptyWhenDown()
        {
            // GetNLPResult returns the raw JSON text; for "2", data.skillCategory is 1.
            Assert.Equal(1, (int)JObject.Parse(dal.GetNLPResult("2"))["data"]["skillCategory"]);
            string url = SysConsts.NLPServiceUrl;
            // With the URL aimed at port 1, the result is an empty string instead of an error.
            SysConsts.NLPServiceUrl = "http://127.0.0.1:1/analyse/analyseText";
            try
            {
                Assert.Equal("", dal.GetNLPResult("2"));
            }
            finally
            {
                SysConsts.NLPServiceUrl = url;
            }
        }

        [Fact]
        public void StructuredSearch_PageOfRecordsInRange()
        {
            var search = SearchVedioStructInfo.CreateInster();
            // The arguments 1, 1 return a single row, f2, while total still counts both faces in
            // the window.
            var faces = search.GetFaceRecord(new FaceItemInfo { beginTime = 1764576000, endTime = 1764579600 }, 1, 1);
            Assert.Equal(2, faces.total);
            Assert.Equal("f2", faces.rows.Single().id);
            // Each record type filters by its own window: the human window keeps only h1, the
            // wider nonmotor window keeps n1 and n2, and the vehicle query with 10, 0 returns v2
            // and v3.
            var humans = search.GetHumanRecord(new HumanItemInfo { beginTime = 1764576000, endTime = 1764583200 });
            Assert.Equal(new[] { "h1" }, humans.rows.Select(r => r.id));
            var nonmotors = search.GetNonmotorRecord(new NonmotorItemInfo { beginTime = 1764576000, endTime = 1764590400 });
            Assert.Equal(new[] { "n1", "n2" }, nonmotors.rows.Select(r => r.id));
            var vehicles = search.GetVehicleRecord(new VehicleItemInfo { beginTime = 1764579600, endTime = 1764594000 }, 10, 0);
            Assert.Equal(new[] { "v2", "v3" }, vehicles.rows.Select(r => r.id));
        }

        [Fact]
        public void StructuredSearch_ServiceDownGivesNull()
        {
            var servers = ServerInfoCache.ServerList;
            // Only the 识别服务 entry is swapped for one on port 1, so only the structured search
            // points at a dead port. The original list is restored in finally.
            ServerInfoCache.ServerList = servers.Select(s => s.ServerType == DeviceTypeService.识别服务 ? new ServerInfo { IP = "127.0.0.1", Port = 1, ServerType = s.ServerType } : s).ToList();
            try
            {
                // With that service unreachable, the face search returns null instead of throwing.
                Assert.Null(new SearchVedioStructInfo().GetFaceRecord(new FaceItemInfo { beginTime = 0, endTime = 1764594000 }));
            }
            finally
            {
                ServerInfoCache.ServerList = servers;
            }
        }
    }
}
