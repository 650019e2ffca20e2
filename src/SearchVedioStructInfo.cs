/*
 * Queries a structured video search service for paged face, human, non-motor-vehicle and vehicle
 * records. The constructor takes host and port from ServerInfoCache, and every request URL is
 * built from those two fields. Each public Get…Record method calls a private …ListByPage method.
 * That method wraps the caller's filter and paging values in a KafkaRecordSearchParam and posts it
 * as UTF-8 JSON, with UserCache.WebToken in an access-token header. It returns the raw response
 * text, which the public method deserializes, turning any failure into null. GetToken separately
 * runs a client-credentials token request against the same host.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using DorriRo.DataCache;
using DorriRo.Log;
using DorriRo.Model;
using DorriRo.Model.Dal;

namespace DorriRo.Dal
{
    public class SearchVedioStructInfo
    {
        /// <summary>
        /// Shared instance handed out by CreateInster; it stays null until the first call to that
        /// method.
        /// </summary>
        private static SearchVedioStructInfo _searchInfo;
        /// <summary>
        /// Host and port defaults only; the constructor always replaces both with the values from
        /// ServerInfoCache.
        /// </summary>
        private string _ip = "10.200.152.73";
        private int _port = 8181;
        private static string _boundary = "----WebKitFormBoundary7MA4YWxkTrZu0gW";
        private string _contentDisposition = @"Content-Disposition:form-data;name=""{0}""";
        private System.Text.Encoding UrlEncoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Composite format string: the endpoint name is appended first and string.Format then
        /// fills {0} with the host and {1} with the port.
        /// </summary>
        private string _searchUrl = "http://{0}:{1}/structured/digital/search/";

        public SearchVedioStructInfo()
        {
            // The server entry is looked up by DeviceTypeService.識别服务, so every request made by
            // this instance, including GetToken, goes to that entry's IP and Port.
            Model.Dal.ServerInfo serverInfo = ServerInfoCache.GetServerInfo(Model.Sys.DeviceTypeService.识别服务);
            _ip = serverInfo.IP;
            _port = serverInfo.Port;
        }
        /// <summary>
        /// Builds the shared instance on the first call only, so the host and port it uses are
        /// those in ServerInfoCache at that moment; later cache changes do not reach it.
        /// </summary>
        public static SearchVedioStructInfo CreateInster()
        {
            if (_searchInfo == null)
            {
                _searchInfo = new SearchVedioStructInfo();
            } return _searchInfo;
        }
        /// <summary>
        /// Console loop that uses its own instance rather than the shared one. Because pageIndex is
        /// incremented before the queries, the first pass requests page 1, the next page 2, and so
        /// on, each with page size 10 for all four record types.
        /// </summary>
        static void Main()
        {
            SearchVedioStructInfo searchInfo = new SearchVedioStructInfo();
            int pageIndex = 0;
            while (true)
            {
                Console.WriteLine("继续获取下一页");
                pageIndex++;
                //生成查询条件
                DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0));
                Model.Record.FaceItemInfo faceItem = new Model.Record.FaceItemInfo()
                {
                    beginTime = (long)(DateTime.Now.AddHours(-1) - localTime).TotalSeconds,
                    endTime = (long)(DateTime.Now - localTime).TotalSeconds,
                };
                Model.Record.HumanItemInfo HumanItem = new Model.Record.HumanItemInfo()
                {
                    beginTime = (long)(DateTime.Now.AddHours(-1) - localTime).TotalSeconds,
                    endTime = (long)(DateTime.Now - localTime).TotalSeconds,
                };
                Model.Record.NonmotorItemInfo NonmotorItem = new Model.Record.NonmotorItemInfo()
                {
                    beginTime = (long)(DateTime.Now.AddHours(-1) - localTime).TotalSeconds,
                    endTime = (long)(DateTime.Now - localTime).TotalSeconds,
                };
                Model.Record.VehicleItemInfo VehicleItem = new Model.Record.VehicleItemInfo()
                {
                    beginTime = (long)(DateTime.Now.AddHours(-1) - localTime).TotalSeconds,
                    endTime = (long)(DateTime.Now - localTime).TotalSeconds,
                };
                string faceRecord = searchInfo.GetfaceListByPage(faceItem, 10, pageIndex);
                Model.Record.FaceRecordInfo faceList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.FaceRecordInfo>(faceRecord);
                string humanRecord = searchInfo.GethumanListByPage(HumanItem, 10, pageIndex);
                Model.Record.HumanRecordInfo humanList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.HumanRecordInfo>(humanRecord);
                string nonmotorRecord = searchInfo.GetnonmotorListByPage(NonmotorItem, 10, pageIndex);
                Model.Record.NonmotorRecordInfo NonmotorList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.NonmotorRecordInfo>(nonmotorRecord);
                string VehicleRecord = searchInfo.GetvehicleListByPage(VehicleItem, 10, pageIndex);
                Model.Record.VehicleRecordInfo VehicleList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.VehicleRecordInfo>(VehicleRecord);
                // Blocks until a key is pressed before the next page is requested.
                Console.ReadKey();
            }
        }

        /// <summary>
        /// Posts a client-credentials grant to the auth endpoint on the recognition server and
        /// returns only the access_token field of the JSON reply. Network or HTTP errors from
        /// GetResponse are not caught here and reach the caller.
        /// </summary>
        public string GetToken()
        {
            string res = string.Empty;
            string url = string.Format("http://{0}:{1}/api-auth/oauth/token", _ip, _port);
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            // Fixed Basic authorization header sent with the grant request.
            request.Headers.Add("Authorization", "Basic <BASIC_AUTH_CREDENTIALS>");
            request.ContentType = "application/x-www-form-urlencoded";
            using (Stream reqStream = request.GetRequestStream())
            {
                // Form-encoded body, UTF-8 bytes written before the response is requested.
                byte[] postData = UrlEncoding.GetBytes("grant_type=client_credentials");
                reqStream.Write(postData, 0, postData.Length);
            }
            using (Stream stream = request.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    res = reader.ReadToEnd();
                }
            }
            // When the reply deserializes to no object, an empty string is returned instead of a
            // token.
            Model.Record.LoginToken token = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.LoginToken>(res);
            if (token != null)
            {
                res = token.access_token;
            }
            else
            {
                res = "";
            }
            return res;
        }
        /// <summary>
        /// Returns the deserialized page of face records, or null if the request, the HTTP status
        /// or the JSON parse throws. Callers must therefore check for null. Defaults are page size
        /// 10 and page index 0.
        /// </summary>
        public Model.Record.FaceRecordInfo GetFaceRecord(Model.Record.FaceItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            try
            {
                string faceRecord = GetfaceListByPage(data, pageSize, PageIndex);
                Model.Record.FaceRecordInfo faceList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.FaceRecordInfo>(faceRecord);
                return faceList;
            }
            catch (Exception ex)
            {
                // The exception message goes to debug output only; the caller sees just the null
                // result.
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Same contract as GetFaceRecord for human records: a parsed page on success, null on any
        /// exception.
        /// </summary>
        public Model.Record.HumanRecordInfo GetHumanRecord(Model.Record.HumanItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            try
            {
                string humanRecord = GethumanListByPage(data, pageSize, PageIndex);
                Model.Record.HumanRecordInfo humanlist = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.HumanRecordInfo>(humanRecord);
                return humanlist;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Same contract as GetFaceRecord for non-motor-vehicle records.
        /// </summary>
        public Model.Record.NonmotorRecordInfo GetNonmotorRecord(Model.Record.NonmotorItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            try
            {
                string Record = GetnonmotorListByPage(data, pageSize, PageIndex);
                Model.Record.NonmotorRecordInfo nonmotorList = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.NonmotorRecordInfo>(Record);
                return nonmotorList;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Same contract as GetFaceRecord for vehicle records.
        /// </summary>
        public Model.Record.VehicleRecordInfo GetVehicleRecord(Model.Record.VehicleItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            try
            {
                string Record = GetvehicleListByPage(data, pageSize, PageIndex);
                Model.Record.VehicleRecordInfo vehicle = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.Record.VehicleRecordInfo>(Record);
                return vehicle;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Sends one paged face query and returns the response body unparsed; exceptions propagate
        /// to GetFaceRecord.
        /// </summary>
        private string GetfaceListByPage(Model.Record.FaceItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            string res = string.Empty;

            // Called before UserCache.WebToken is read for the access-token header below.
            WebAPIDal.Instance.GetToken(false);

            // pageIndex and pageSize are passed through unchanged, and the caller's filter object
            // becomes queryParams.
            Model.Record.KafkaRecordSearchParam recordSearch = new Model.Record.KafkaRecordSearchParam();
            recordSearch.pageIndex = PageIndex;
            recordSearch.pageSize = pageSize;
            recordSearch.queryParams = data;
            string url = string.Format(_searchUrl + "faceListByPage", _ip, _port);

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("access-token", UserCache.WebToken);
            request.ContentType = "application/json";
            using (Stream reqStream = request.GetRequestStream())
            {
                byte[] postData = UrlEncoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(recordSearch));
                reqStream.Write(postData, 0, postData.Length);
            }
            // GetResponse throws a WebException for error statuses, so no error body is ever
            // returned from here.
            using (Stream stream = request.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    res = reader.ReadToEnd();
                    // Every response body is echoed to the console, followed by a separator line.
                    Console.WriteLine(res);
                    Console.WriteLine("<===============================================End=================================================>");
                }
            }
            return res;
        }

        /// <summary>
        /// Human-record counterpart of GetfaceListByPage, posting to humanListByPage with the same
        /// token, body and console output steps.
        /// </summary>
        private string GethumanListByPage(Model.Record.HumanItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            string res = string.Empty;
            WebAPIDal.Instance.GetToken(false);
            Model.Record.KafkaRecordSearchParam recordSearch = new Model.Record.KafkaRecordSearchParam();
            recordSearch.pageIndex = PageIndex;
            recordSearch.pageSize = pageSize;
            recordSearch.queryParams = data;
            string url = string.Format(_searchUrl + "humanListByPage", _ip, _port);

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("access-token", UserCache.WebToken);
            request.ContentType = "application/json";
            using (Stream reqStream = request.GetRequestStream())
            {
                byte[] postData = UrlEncoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(recordSearch));
                reqStream.Write(postData, 0, postData.Length);
            }
            using (Stream stream = request.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    res = reader.ReadToEnd();
                    Console.WriteLine(res);
                    Console.WriteLine("<===============================================End=================================================>");
                }
            }
            return res;
        }
        /// <summary>
        /// Non-motor-vehicle counterpart of GetfaceListByPage, posting to nonmotorListByPage.
        /// </summary>
        private string GetnonmotorListByPage(Model.Record.NonmotorItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            string res = string.Empty;
            WebAPIDal.Instance.GetToken(false);
            Model.Record.KafkaRecordSearchParam recordSearch = new Model.Record.KafkaRecordSearchParam();
            recordSearch.pageIndex = PageIndex;
            recordSearch.pageSize = pageSize;
            recordSearch.queryParams = data;
            string url = string.Format(_searchUrl + "nonmotorListByPage", _ip, _port);

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("access-token", UserCache.WebToken);
            request.ContentType = "application/json";
            using (Stream reqStream = request.GetRequestStream())
            {
                byte[] postData = UrlEncoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(recordSearch));
                reqStream.Write(postData, 0, postData.Length);
            }
            using (Stream stream = request.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    res = reader.ReadToEnd();
                    Console.WriteLine(res);
                    Console.WriteLine("<===============================================End=================================================>");
                }
            }
            return res;
        }

        /// <summary>
        /// Vehicle counterpart of GetfaceListByPage, posting to vehicleListByPage; it also writes
        /// the request JSON to debug output.
        /// </summary>
        private string GetvehicleListByPage(Model.Record.VehicleItemInfo data, int pageSize = 10, int PageIndex = 0)
        {
            string res = string.Empty;
            WebAPIDal.Instance.GetToken(false);
            Model.Record.KafkaRecordSearchParam recordSearch = new Model.Record.KafkaRecordSearchParam();
            recordSearch.pageIndex = PageIndex;
            recordSearch.pageSize = pageSize;
            recordSearch.queryParams = data;
            string param = Newtonsoft.Json.JsonConvert.SerializeObject(recordSearch);
            Debug.WriteLine("Param = " + param);
            string url = string.Format(_searchUrl + "vehicleListByPage", _ip, _port);
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("access-token", UserCache.WebToken);
            request.ContentType = "application/json";
            using (Stream reqStream = request.GetRequestStream())
            {
                // The request object is serialized again here, producing the same JSON that was
                // written to debug output.
                byte[] postData = UrlEncoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(recordSearch));
                reqStream.Write(postData, 0, postData.Length);
            }
            using (Stream stream = request.GetResponse().GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    res = reader.ReadToEnd();
                    Console.WriteLine(res);
                    Console.WriteLine("<===============================================End=================================================>");
                }
            }
            return res;
        }
    }
}
