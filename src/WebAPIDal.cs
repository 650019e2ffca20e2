/*
 * Wraps HTTP calls to the platform's web services: it gets OAuth access tokens, sends SMS alarm
 * messages, looks up and downloads channel pictures, and sends recognized speech text for semantic
 * analysis. Server addresses come from ServerInfoCache, keyed by platform type, or from SysConsts,
 * while the current user and the web token live in UserCache. GetImgUrl sends whatever
 * UserCache.WebToken holds without fetching a token, whereas SendMessageCallToAlaramUser calls
 * GetToken(false) first when the token is empty. Picture retrieval goes from a channel ID through
 * ChannelCache, then GetImgUrl for the address, then GetImageFromResponse for the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DorriRo.Core.RSA;
using DorriRo.DataCache;
using DorriRo.Dal;
using DorriRo.Log;
using DorriRo.Model.Dal;
using DorriRo.Model.Record;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Dal
{
    public class WebAPIDal : BaseDAL
    {
        private static WebAPIDal dal { get; set; }

        /// <summary>
        /// Creates the single instance on first access and returns that same object on every later
        /// access.
        /// </summary>
        public static WebAPIDal Instance
        {
            get
            {
                if (dal == null)
                {
                    dal = new WebAPIDal();
                }
                return dal;
            }
        }

        /// <summary>
        /// 获取令牌
        /// </summary>
        /// <returns>Web平台令牌（同时写入UserCache.WebToken）</returns>
        public string GetToken(bool Refresh)
        {
            // Uses the address of the Web platform server, unlike the other calls in this class,
            // which go to the XSystem server or to SysConsts addresses.
            ServerInfo serverInfo = DorriRo.DataCache.ServerInfoCache.GetServerInfo((ushort)PlatFormType.Web);
            string AccessTokenData = string.Empty;
            string url = string.Format("http://{0}:{1}/api-auth/oauth/token", serverInfo.IP, serverInfo.Port);
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            // The client credentials travel as HTTP Basic authentication, while the user's name
            // and password go in the form body below.
            request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("YOUR_CLIENT_ID:YOUR_CLIENT_SECRET")));
            // The stored password is RSA-encrypted with the public key and then URL-encoded, so
            // the cipher text stays intact inside the form body; the user name is URL-encoded too.
            string pwd = RSA.RSAPublicEncrypt(UserCache.User.User_Password, "");
            pwd = System.Web.HttpUtility.UrlEncode(pwd);
            string postString = "username=" + System.Web.HttpUtility.UrlEncode(UserCache.User.User_Name) + "&password=" + pwd + "&grant_type=password";
            request.ContentType = "application/x-www-form-urlencoded";
            using (Stream reqStream = request.GetRequestStream())
            {
                byte[] data = Encoding.UTF8.GetBytes(postString);
                reqStream.Write(data, 0, data.Length);
            }

            // A failed HTTP status makes GetResponse throw a WebException, which is not caught
            // here and passes to the caller.
            using (System.IO.Stream s = request.GetResponse().GetResponseStream())
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(s))
                {
                    AccessTokenData = sr.ReadToEnd();
                }
            }

            // An empty response deserializes to null, which this branch turns into an empty token.
            LoginToken loginToken = JsonConvert.DeserializeObject<LoginToken>(AccessTokenData);

            if (loginToken != null)
            {
                // The token is cached in UserCache.WebToken, and later calls send it as the
                // access-token header.
                UserCache.WebToken = loginToken.access_token;
            }
            else
            {
                UserCache.WebToken = "";
            }
            return UserCache.WebToken;
        }

        /// <summary>
        /// Multipart boundary and part header template, used only by GetToken(string, string) to
        /// build its request body by hand.
        /// </summary>
        private string _boundary = "----WebKitFormBoundary7MA4YWxkTrZu0gW";
        private string _contentDisposition = "Content-Disposition:form-data;name=\"{0}\"";
        /// <summary>
        /// Gets a token from the XSystem server for the given credentials and returns it without
        /// writing it to UserCache.
        /// </summary>
        public string GetToken(string userName, string password)
        {
            ServerInfo serverInfo = DorriRo.DataCache.ServerInfoCache.GetServerInfo((ushort)PlatFormType.XSystem);
            string access_token = string.Empty;
            string url = string.Format("http://{0}:{1}/api/api-auth/oauth/token", serverInfo.IP, serverInfo.Port);
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("YOUR_WEB_CLIENT_ID:YOUR_WEB_CLIENT_SECRET")));
            request.ContentType = "multipart/form-data;boundary=" + _boundary;

            // Builds three form-data parts: grant_type with the value "password", then username,
            // then password. Each part is the boundary line, its Content-Disposition header, a
            // blank line and the raw value, and the body ends with the boundary followed by "--".
            // The values are inserted without escaping.
            var inputStr = "";
            inputStr += string.Concat("--", _boundary, "\r\n");
            inputStr += string.Format(_contentDisposition, "grant_type") + "\r\n\r\npassword";
            inputStr += string.Concat("\r\n--", _boundary, "\r\n");
            inputStr += string.Format(_contentDisposition, "username") + "\r\n\r\n" + userName;
            inputStr += string.Concat("\r\n--", _boundary, "\r\n");
            inputStr += string.Format(_contentDisposition, "password") + "\r\n\r\n" + password;
            inputStr += string.Concat("\r\n--", _boundary, "--");
            // Encoding.Default is the system's default code page, so any non-ASCII characters in
            // the credentials are encoded in that code page.
            byte[] postData = System.Text.Encoding.Default.GetBytes(inputStr);
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(postData, 0, postData.Length);
                using (System.IO.Stream s = request.GetResponse().GetResponseStream())
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(s))
                    {
                        access_token = sr.ReadToEnd();
                    }
                }
            }
            LoginToken loginToken = JsonConvert.DeserializeObject<LoginToken>(access_token);

            // Returns an empty string when the response deserializes to null; otherwise it returns
            // the access_token field of the response.
            if (loginToken != null)
            {
                access_token = loginToken.access_token;
            }
            else
            {
                access_token = "";
            }
            return access_token;
        }

        /// <summary>
        /// 发送短信(呼叫报警联系人)
        /// </summary>
        /// <param name="phone_number">联系人手机号【10080请填写“10080”】</param>
        /// <param name="message_content">文本长度限制为200文字（100个字）</param>
        public string SendMessageCallToAlaramUser(string phone_number, string message_content)
        {
            string responseStr = string.Empty;
            // This token fetch runs outside the try block below, so an exception from GetToken
            // reaches the caller instead of becoming the error string.
            if (string.IsNullOrEmpty(UserCache.WebToken))
            {
                GetToken(false);
            }
            // The check rejects 200 characters or more, so the longest accepted message is 199
            // characters; the caller gets a "field too long" text instead of an exception.
            if (message_content.Length >= 200)
            {
                responseStr = "字段超长";
                return responseStr;
            }

            try
            {
                ServerInfo serverInfo = DorriRo.DataCache.ServerInfoCache.GetServerInfo((ushort)PlatFormType.XSystem);
                // Both values are sent escaped in the query string, and a null phone number
                // becomes empty. The request body is left empty even though the content type is
                // JSON.
                var parmString = "phone_number=" + Uri.EscapeDataString(phone_number ?? string.Empty) + "&model_type=8&message_content=" + Uri.EscapeDataString(message_content);
                string url = string.Format("http://{0}:{1}/api/sms/message/sendMessage?{2}", serverInfo.IP, serverInfo.Port, parmString);
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                request.Headers.Add("access-token", UserCache.WebToken);
                request.ContentType = "application/json";

                using (System.IO.Stream s = request.GetResponse().GetResponseStream())
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(s))
                    {
                        responseStr = sr.ReadToEnd();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into a fixed "message sending error" text, so
                // the caller must tell errors apart from a server reply by the returned string.
                Logger.Add(ex.Message);
                responseStr = "发送消息异常";
            }

            return responseStr;
        }

        /// <summary>
        /// 获取图片URL地址
        /// </summary>
        /// <param name="ChanNo">图片编码</param>
        public string GetImgUrl(string ChanNo)
        {
            ServerInfo serverInfo = DorriRo.DataCache.ServerInfoCache.GetServerInfo((ushort)PlatFormType.XSystem);
            // Sends the channel code as the multipart field "channo" with the cached token, then
            // reads the address from the JSON reply.
            string url = string.Format("http://{0}:{1}/xsweb/schedultask/getChannoPictureInfo", serverInfo.IP, serverInfo.Port);
            Dictionary<string, string> headers = new Dictionary<string, string>();
            try
            {
                headers.Add("access-token", UserCache.WebToken);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("channo", ChanNo);
                string responseStr = PostMultipartFormData(url, parameters, headers);
                JObject jObject = JObject.Parse(responseStr);//解析数据
                // The JSONPath "$.." searches every level for nosensitiveUrl. Json.NET's
                // SelectToken throws when several tokens match, and the catch below then returns
                // an empty string, as it does for a failed request or unparsable JSON.
                JToken jtoken = jObject.SelectToken("$..nosensitiveUrl");
                return jtoken == null ? "" : jtoken.ToString();
            }
            catch (Exception)
            {
                Logger.Add("获取图片失败，地址：" + url, SubTypeEnum.Warning);
                return "";
            }
        }

        /// <summary>
        /// Maps a channel ID to its picture address through ChannelCache and returns an empty
        /// string when the channel is unknown or has no ChanNo.
        /// </summary>
        public string GetImageUrl(int chanID)
        {
            ChannelInfo channelInfo = DorriRo.DataCache.ChannelCache.FindChanInfoById(chanID);
            if (channelInfo != null && !string.IsNullOrEmpty(channelInfo.ChanNo))
            {
                string str = GetImgUrl(channelInfo.ChanNo);
                return str;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null, not an empty array, when no picture address was found; errors from the
        /// download itself are not caught.
        /// </summary>
        public byte[] GetImgBuffer(string ChanNo)
        {
            string url = GetImgUrl(ChanNo);
            if (!string.IsNullOrWhiteSpace(url))
            {
                return GetImageFromResponse(url);
            }
            return null;
        }

        /// <summary>
        /// Looks up the channel's ChanNo in the cache; when there is none, it sends the numeric ID
        /// as text as the picture code instead, for example 42 becomes "42".
        /// </summary>
        public byte[] GetImageBufferByChanID(int channID)
        {
            ChannelInfo channelInfo = DorriRo.DataCache.ChannelCache.FindChanInfoById(channID);
            if (channelInfo != null && !string.IsNullOrEmpty(channelInfo.ChanNo))
            {
                string url = GetImgUrl(channelInfo.ChanNo);
                if (!string.IsNullOrWhiteSpace(url))
                {
                    return GetImageFromResponse(url);
                }
            }
            else
            {
                string url = GetImgUrl(channID.ToString());
                if (!string.IsNullOrWhiteSpace(url))
                {
                    return GetImageFromResponse(url);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取图片信息
        /// </summary>
        public byte[] GetImageFromResponse(string url, string cookie = null)
        {
            // Makes at most three attempts in all: tries becomes 1 and 2 on the retried failures,
            // and on the third failure ++tries equals 3, so the exception is rethrown. Any other
            // WebException is rethrown at once.
            int tries = 0;
            while (true)
            {
                try
                {

                    WebRequest webRequest = WebRequest.Create(url);
                    // A 2000 ms limit on getting the response keeps a slow picture server from
                    // blocking the caller for long.
                    webRequest.Timeout = 2000;
                    if (!string.IsNullOrWhiteSpace(cookie))
                    {
                        webRequest.Headers[HttpRequestHeader.Cookie] = cookie;
                    }
                    WebResponse webResponse = webRequest.GetResponse();
                    //获取响应流
                    using (var stream = webResponse.GetResponseStream())
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            int count = 1024;
                            byte[] buffer = new byte[count];
                            int offset = 0;
                            // Each pass first writes the bytes from the previous read and then
                            // reads the next block, so the first pass writes nothing. For a
                            // 2500-byte picture the reads return 1024, 1024, 452 and 0, the writes
                            // are 0, 1024, 1024 and 452 bytes, and the loop ends on the
                            // zero-length read.
                            while (true)
                            {
                                ms.Write(buffer, 0, offset);
                                int readCount = stream.Read(buffer, 0, buffer.Length);
                                offset = readCount;
                                if (readCount == 0)
                                {
                                    break;
                                }
                            };
                            return ms.ToArray();
                        }
                    }
                }
                catch (WebException ex)
                {
                    // Retries only when the message is exactly the framework's localized text for
                    // a connection closed during sending; other failures with the same cause but
                    // different text are not retried.
                    if (ex.Message == "基础连接已经关闭: 发送时发生错误。" && ++tries < 3)
                    {
                        continue;
                    }
                    throw;
                }
            }
        }

        public DorriRo.Model.SpeechRecognition.AnalyzeResult GetAnalyseResult(string msg)
        {
            // Sends the current user's ID and the recognized text as multipart fields to the
            // analysis server set in SysConsts.
            string url = string.Format("http://{0}:{1}/analyse/analyseText", SysConsts.AnalyseServerIP, SysConsts.AnalyseServerPort);
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("userId", DorriRo.DataCache.UserCache.User.User_ID);
                parameters.Add("text", msg);
                string responseStr = PostMultipartFormData(url, parameters, null);

                JObject jObject = JObject.Parse(responseStr);//解析数据
                JToken dataNode = jObject.SelectToken("data");
                // Returns null when the reply has no data node, when data has no resultData, when
                // data deserializes to null, or when anything throws; failures are only logged as
                // warnings.
                if (dataNode != null)
                {
                    string jsonData = dataNode.ToString();
                    System.Diagnostics.Debug.WriteLine("语音识别结果：" + msg + "， 语义识别结果:" + jsonData);
                    DorriRo.Model.SpeechRecognition.AnalyzeResult resultObj = JsonConvert.DeserializeObject<Model.SpeechRecognition.AnalyzeResult>(jsonData);
                    JToken resultDataNode = dataNode.SelectToken("resultData");
                    if (resultObj != null && resultDataNode != null)
                    {
                        switch (resultObj.skillCategory)
                        {
                            // For a data search, resultData is a list of objects with an id. Only
                            // IDs found in ChannelCache.ChannelDic become channels, and unknown
                            // IDs are skipped without notice.
                            case Model.SpeechRecognition.SkillCategory.SearchData:
                                {
                                    resultObj.strResult = resultDataNode.ToString();
                                    List<Model.SpeechRecognition.channelIDList> resChan = JsonConvert.DeserializeObject<List<Model.SpeechRecognition.channelIDList>>(resultObj.strResult);
                                    if (resChan != null)
                                    {
                                        resultObj.ChannelList = new List<ChannelInfo>();
                                        resChan.ForEach(o =>
                                        {
                                            if (ChannelCache.ChannelDic.ContainsKey(o.id))
                                            {
                                                resultObj.ChannelList.Add(ChannelCache.ChannelDic[o.id]);
                                            }
                                        });
                                    }
                                }
                                break;
                            // For SerialNumber and CloseChannel, resultData is parsed as an
                            // integer. Text that does not parse, such as "abc", gives 0, while "3"
                            // gives 3; an empty value leaves Number unchanged.
                            case Model.SpeechRecognition.SkillCategory.SerialNumber:
                                {
                                    string strNum = resultDataNode.ToString();
                                    if (!string.IsNullOrEmpty(strNum))
                                    {
                                        int n = 0;
                                        Int32.TryParse(strNum, out n);
                                        resultObj.Number = n;
                                    }
                                }
                                break;
                            case Model.SpeechRecognition.SkillCategory.CloseChannel:
                                {
                                    string strNum = resultDataNode.ToString();
                                    if (!string.IsNullOrEmpty(strNum))
                                    {
                                        int n = 0;
                                        Int32.TryParse(strNum, out n);
                                        resultObj.Number = n;
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                        return resultObj;
                    }
                }
            }
            catch (Exception ex)
            {
                DorriRo.Log.Logger.Add("语音分析接口调用失败，错误原因：" + ex.Message, SubTypeEnum.Warning);
            }
            return null;
        }

        //自然语言识别，使用WebApi的服务
        public string GetNLPResult(string srcWord)
        {
            try
            {
                // Sends the user ID and the source text escaped in the query string, with null
                // values turned into empty strings, and returns the raw reply text. Any failure is
                // logged and gives an empty string.
                string url = DorriRo.Model.Sys.SysConsts.NLPServiceUrl + "?userId=" + Uri.EscapeDataString(DorriRo.DataCache.UserCache.User.User_ID ?? string.Empty) + "&text=" + Uri.EscapeDataString(srcWord ?? string.Empty);

                string responseStr = PostMultiData(url, null);
                return responseStr;
            }
            catch (Exception ex)
            {
                DorriRo.Log.Logger.Add("语音分析接口调用失败，错误原因：" + ex.Message, SubTypeEnum.Warning);
            }
            return string.Empty;
        }
    }
}
