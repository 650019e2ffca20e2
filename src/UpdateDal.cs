/*
 * Asks the update server, whose address is read from the WebUpdateConfig ini file, for the current
 * version description.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using DorriRo.Core.UtilityMethod;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;

namespace DorriRo.Dal
{
    /// <summary>
    /// 版本更新数据操作类
    /// </summary>
    public class UpdateDal : BaseDAL
    {

        public UpdateFile GetVersion()
        {
            try
            {
                string cmd = "GetVersion";
                string url = string.Format(DownloadUrl, serverIP, serverPort) + cmd;
                return JsonConvert.DeserializeObject<UpdateFile>(PostJson(url, ""));
            }
            catch (Exception)
            {
                return null;
            }
        }

        //获取服务器配置信息
        private String serverIP = IniFile.WebUpdateConfig.IniReadValue("UpdateServer", "ServerIP");
        private String serverPort = IniFile.WebUpdateConfig.IniReadValue("UpdateServer", "ServerPort");

        //服务器URL
        private string DownloadUrl = "http://{0}:{1}/api/Update/";
    }
}
