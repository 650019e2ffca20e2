// 替身程序：平台各服务器（登录、报警、镜头、存储、更新、Web平台、图片、语音分析、结构化检索）的本机替身，
// 只为让DorriRo.Dal在本机运行与测试，数据保存在内存中，启动时读取data.json。
using System;
using System.Threading;

namespace DorriRo.Stubs
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            PlatformServer server = new PlatformServer(port);
            server.Start();
            Console.WriteLine("平台替身服务已启动：http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
