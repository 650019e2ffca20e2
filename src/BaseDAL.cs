/*
 * Sends HTTP POST requests for the data access classes. The JSON forms unwrap the server's
 * HttpResult envelope: a successful envelope yields its result as text, and a failed one becomes
 * an exception that carries the status code and message. PostJsonAndHeader also adds the user's
 * bearer token and refuses to send without one.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using DorriRo.Core.UtilityMethod;
using DorriRo.DataCache;
using DorriRo.Model.Dal;

namespace DorriRo.Dal
{
    public class BaseDAL
    {
        public string PostJson(string url, string data)
        {
            var res = HttpHelper.RequestByPostJson(url, data, "utf-8");
            var data_res = JsonConvert.DeserializeObject<HttpResult>(res);
            // A failed envelope joins its code and message, so status 500 with message error gives
            // "500:error".
            if (data_res.success)
            {
                return data_res.result.ToString();
            }
            else
            {
                throw new Exception(data_res.statusCode + ":" + data_res.message);
            }
        }

        public string PostJsonAndHeader(string url, string data)
        {
            // A null or empty token stops the call before any request is sent.
            if (!string.IsNullOrEmpty(UserCache.Token))
            {
                Dictionary<string, string> header = new Dictionary<string, string>();
                string headdata = string.Format("Bearer {0}", UserCache.Token);
                header.Add("Authorization", headdata);
                var res = HttpHelper.RequestByPostJsonAndHeader(url, data, header, "utf-8");
                var data_res = JsonConvert.DeserializeObject<HttpResult>(res);
                if (data_res.success)
                {
                    string result = data_res.result.ToString();
                    // Boolean results are lowercased so that callers comparing with "true" also
                    // match True; other results keep their original text.
                    if (result.ToLower() == "true" || result.ToLower() == "false")
                    {
                        return result.ToLower();
                    }
                    else
                    {
                        return data_res.result.ToString();
                    }
                }
                else
                {
                    throw new Exception(data_res.statusCode + ":" + data_res.message);
                }
            }
            else
            {
                throw new Exception("没有登录，当前操作为无效请求！");
            }
        }

        public string PostMultipartFormData(string url, Dictionary<string, string> body, Dictionary<string, string> header)
        {
            // These two return the raw response text, with no envelope check and no token.
            return HttpHelper.RequestByPostMultipartFormData(url, body, header, "utf-8");
        }

        public string PostMultiData(string url, Dictionary<string, string> header)
        {
            return HttpHelper.RequestByPostData(url, header, "utf-8");
        }

    }
}
