// 替身：平台服务器的本机替身（见Program.cs），一个HttpListener只监听127.0.0.1。
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorriRo.Stubs
{
    /// <summary>
    /// 平台服务器替身：登录、报警、镜头、存储、更新的信封接口，以及Web平台、图片、语音分析、结构化检索接口
    /// </summary>
    public partial class PlatformServer
    {
        private HttpListener listener;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly byte[] picture;

        /// <summary>
        /// 监听端口
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// 内存数据：集合名 -> 行
        /// </summary>
        public Dictionary<string, JArray> Store { get; } = new Dictionary<string, JArray>();

        /// <summary>
        /// 已收到的信封接口请求（控制器/动作）
        /// </summary>
        public List<string> Received { get; } = new List<string>();

        /// <summary>
        /// 构造，读取程序目录下的data.json与blank.png
        /// </summary>
        public PlatformServer(int port)
        {
            Port = port;
            string dir = AppContext.BaseDirectory;
            JObject data = Parse(File.ReadAllText(Path.Combine(dir, "data.json"))) as JObject;
            foreach (var set in data)
            {
                Store[set.Key] = (JArray)set.Value;
            }
            picture = File.ReadAllBytes(Path.Combine(dir, "blank.png"));
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void Start()
        {
            HttpListener current = new HttpListener();
            current.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            current.Start();
            listener = current;
            new Thread(() => Loop(current)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 停止监听（数据保留，可再次Start）
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        private void Loop(HttpListener current)
        {
            while (current.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                    ctx.Response.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("请求处理失败：" + ex.Message);
                    try
                    {
                        Reply(ctx, 500, ex.Message);
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                        ctx.Response.Abort();
                    }
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath;
            string body;
            using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string[] segments = path.Split('/');
            Match search = Regex.Match(path, "^/structured/digital/search/(face|human|nonmotor|vehicle)ListByPage$");
            if (path == "/api-auth/oauth/token" || path == "/api/api-auth/oauth/token")
            {
                NameValueCollection form = path.StartsWith("/api/") ? Multipart(req, body) : HttpUtility.ParseQueryString(body);
                bool known = form["grant_type"] == "client_credentials" || Rows("UserInfo").Any(u => Text(u["User_Name"]) == form["username"]);
                if (!known || !(req.Headers["Authorization"] ?? "").StartsWith("Basic "))
                {
                    Reply(ctx, 401, "用户名或客户端无效");
                    return;
                }
                Reply(ctx, 200, new JObject { ["access_token"] = NewToken() });
            }
            else if (path == "/api/sms/message/sendMessage" || search.Success)
            {
                if (!tokens.Contains(req.Headers["access-token"] ?? ""))
                {
                    Reply(ctx, 401, "access-token无效");
                    return;
                }
                Reply(ctx, 200, search.Success ? Search(search.Groups[1].Value, (JObject)Parse(body)) : SendMessage(req.QueryString));
            }
            else if (path.StartsWith("/api/") && segments.Length == 4)
            {
                Reply(ctx, 200, Envelope(segments[2], segments[3], req.Headers["Authorization"], Parse(body)));
            }
            else if (path == "/xsweb/schedultask/getChannoPictureInfo")
            {
                string channo = Multipart(req, body)["channo"];
                JObject data = new JObject();
                if (Rows("ChannelInfo").Any(c => Text(c["ChanNo"]) == channo))
                {
                    data["nosensitiveUrl"] = string.Format("http://127.0.0.1:{0}/picture/{1}", Port, channo);
                }
                Reply(ctx, 200, new JObject { ["data"] = data });
            }
            else if (path.StartsWith("/picture/"))
            {
                ctx.Response.ContentType = "image/png";
                ctx.Response.OutputStream.Write(picture, 0, picture.Length);
            }
            else if (path == "/analyse/analyseText")
            {
                NameValueCollection form = req.QueryString["text"] != null ? req.QueryString : Multipart(req, body);
                Reply(ctx, 200, new JObject { ["data"] = Analyse(form["text"] ?? "") });
            }
            else
            {
                Reply(ctx, 404, "未知地址：" + path);
            }
        }

        /// <summary>
        /// 短信：记下消息，回复收信号码
        /// </summary>
        private JToken SendMessage(NameValueCollection query)
        {
            JObject message = new JObject
            {
                ["phone_number"] = query["phone_number"],
                ["model_type"] = query["model_type"],
                ["message_content"] = query["message_content"]
            };
            Add("Message", message);
            return new JObject { ["code"] = 0, ["message"] = "短信已发送至" + query["phone_number"] };
        }

        /// <summary>
        /// 语义分析：含“关闭”与数字为关闭镜头，纯数字为序号，否则按名称查镜头
        /// </summary>
        private JObject Analyse(string text)
        {
            Match number = Regex.Match(text, @"\d+");
            if (number.Success && (text.Contains("关闭") || number.Value == text.Trim()))
            {
                return new JObject { ["skillCategory"] = text.Contains("关闭") ? 2 : 1, ["resultData"] = int.Parse(number.Value) };
            }
            JArray ids = new JArray(Rows("ChannelInfo").Where(c => Text(c["Name"]).Contains(text)).Select(c => new JObject { ["id"] = c["ID"] }));
            return new JObject { ["skillCategory"] = 0, ["resultData"] = ids };
        }

        /// <summary>
        /// 结构化检索：时间范围内的记录，pageIndex从0开始
        /// </summary>
        private JObject Search(string kind, JObject param)
        {
            long begin = (long)param["queryParams"]["beginTime"];
            long end = (long)param["queryParams"]["endTime"];
            int pageIndex = (int)param["pageIndex"];
            int pageSize = (int)param["pageSize"];
            List<JToken> hits = Rows(kind).Where(r => begin <= (long)r["time"] && (long)r["time"] <= end).ToList();
            return new JObject { ["total"] = hits.Count, ["rows"] = new JArray(hits.Skip(pageIndex * pageSize).Take(pageSize)) };
        }

        private string NewToken()
        {
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            return token;
        }

        private JArray Rows(string set)
        {
            if (!Store.ContainsKey(set))
            {
                Store[set] = new JArray();
            }
            return Store[set];
        }

        private static string Text(JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
        }

        /// <summary>
        /// 解析请求体：JSON，或非JSON的裸文本，空为null
        /// </summary>
        private static JToken Parse(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.ReadFrom(reader);
                }
            }
            catch (JsonException)
            {
                return new JValue(body);
            }
        }

        private static NameValueCollection Multipart(HttpListenerRequest req, string body)
        {
            NameValueCollection form = new NameValueCollection();
            string boundary = Regex.Match(req.ContentType ?? "", "boundary=(.+)$").Groups[1].Value.Trim();
            foreach (string part in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n");
                Match name = Regex.Match(part, "name=\"([^\"]+)\"");
                if (split >= 0 && name.Success)
                {
                    string value = part.Substring(split + 4);
                    form[name.Groups[1].Value] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                }
            }
            return form;
        }

        private static void Reply(HttpListenerContext ctx, int status, object content)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content is JToken ? ((JToken)content).ToString(Formatting.None) : content.ToString());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = content is JToken ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
