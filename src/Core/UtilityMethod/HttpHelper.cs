/*
 * Three public POST helpers each build a request body and content type, then hand them to the
 * private Post. Post creates an HttpWebRequest, adds any extra headers, writes the body and reads
 * the whole response as text. The encoding name is resolved with Encoding.GetEncoding, so an
 * unknown name throws before any request is sent. Nothing here catches exceptions: network errors,
 * and error statuses raised by GetResponse as WebException, reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace DorriRo.Core.UtilityMethod
{
    /// <summary>
    /// HTTP请求帮助类
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// POST JSON数据
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="data">JSON数据，可为null</param>
        /// <param name="encoding">编码</param>
        /// <returns>响应内容</returns>
        public static string RequestByPostJson(string url, string data, string encoding)
        {
            return RequestByPostJsonAndHeader(url, data, null, encoding);
        }

        /// <summary>
        /// 带请求头POST JSON数据
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="data">JSON数据，可为null</param>
        /// <param name="header">请求头，可为null</param>
        /// <param name="encoding">编码</param>
        /// <returns>响应内容</returns>
        public static string RequestByPostJsonAndHeader(string url, string data, Dictionary<string, string> header, string encoding)
        {
            Encoding enc = Encoding.GetEncoding(encoding);
            // A null data string is sent as a zero-length body rather than failing.
            return Post(url, "application/json", enc.GetBytes(data ?? string.Empty), header, enc);
        }

        /// <summary>
        /// POST multipart/form-data表单
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="body">表单字段，可为null</param>
        /// <param name="header">请求头，可为null</param>
        /// <param name="encoding">编码</param>
        /// <returns>响应内容</returns>
        public static string RequestByPostMultipartFormData(string url, Dictionary<string, string> body, Dictionary<string, string> header, string encoding)
        {
            Encoding enc = Encoding.GetEncoding(encoding);
            // The boundary is built from the current tick count in hex. A tick value of 255, for
            // example, gives "----ff".
            string boundary = "----" + DateTime.Now.Ticks.ToString("x");
            StringBuilder sb = new StringBuilder();
            if (body != null)
            {
                foreach (var item in body)
                {
                    // Each field becomes one part: a delimiter line, a Content-Disposition header,
                    // a blank line, then the value.
                    sb.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, item.Key, item.Value);
                }
            }
            // The closing delimiter ends with "--". It is written even when body is null, so an
            // empty form is still well formed.
            sb.AppendFormat("--{0}--\r\n", boundary);
            return Post(url, "multipart/form-data; boundary=" + boundary, enc.GetBytes(sb.ToString()), header, enc);
        }

        /// <summary>
        /// 无请求体POST（参数在地址中）
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="header">请求头，可为null</param>
        /// <param name="encoding">编码</param>
        /// <returns>响应内容</returns>
        public static string RequestByPostData(string url, Dictionary<string, string> header, string encoding)
        {
            // Any parameters must already be encoded in the url, because the body is empty.
            return Post(url, "application/x-www-form-urlencoded", new byte[0], header, Encoding.GetEncoding(encoding));
        }

        private static string Post(string url, string contentType, byte[] body, Dictionary<string, string> header, Encoding encoding)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = contentType;
            if (header != null)
            {
                foreach (var item in header)
                {
                    // Headers.Add rejects restricted headers such as Content-Type or
                    // Content-Length with ArgumentException. Those are set through properties
                    // instead.
                    request.Headers.Add(item.Key, item.Value);
                }
            }
            // ContentLength must be set before GetRequestStream, and exactly that many bytes must
            // be written.
            request.ContentLength = body.Length;
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
