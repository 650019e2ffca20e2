/*
 * Fetches the list of recording logs for one DVR channel and time range from the storage API on
 * the login server, through a lazily created shared StoreDal.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Dal
{
    public class StoreDal : BaseDAL
    {
        /// <summary>
        /// Built once when the type is first used, from SysConsts.LoginServerIP and
        /// LoginServerPort; later changes to those values do not alter this URL.
        /// </summary>
        private static readonly string ServiceUrl = String.Format("http://{0}:{1}/api/Storage/", SysConsts.LoginServerIP, SysConsts.LoginServerPort);

        private static StoreDal dal { get; set; }
        /// <summary>
        /// Creates the shared instance on first access and returns the same object afterwards.
        /// </summary>
        public static StoreDal Instance
        {
            get
            {
                if (dal == null)
                {
                    dal = new StoreDal();
                }
                return dal;
            }
        }

        /// <summary>
        /// 获取录像记录列表
        /// </summary>
        /// <param name="dvrIP">DVR设备IP地址</param>
        /// <param name="chanIndex">通道索引（从0开始）</param>
        /// <param name="serverIP">流媒体服务器IP</param>
        /// <param name="startTime">查询起始时间</param>
        /// <param name="endTime">查询结束时间</param>
        /// <returns>录像记录列表</returns>
        public List<RecordLog> GetMediaRecordList(string dvrIP, int chanIndex, string serverIP, string startTime, string endTime)
        {
            try
            {
                //MediaList
                string cmd = "MediaList";
                string url = ServiceUrl + cmd;
                // JSON field names sent to the MediaList endpoint; the times are forwarded as the
                // caller's strings without parsing.
                var param = new JObject(
                    new JProperty("DvrIP", dvrIP),
                    new JProperty("ChanIndex", chanIndex),
                    new JProperty("ServerIP", serverIP),
                    new JProperty("StartTime", startTime),
                    new JProperty("EndTime", endTime));
                var response = PostJsonAndHeader(url, param.ToString());
                List<RecordLog> result = JsonConvert.DeserializeObject<List<RecordLog>>(response);
                return result;
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so request and parse failures reach the caller
                // unchanged.
                throw;
            }
        }
    }
}
