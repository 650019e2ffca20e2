/*
 * Holds two stateless helpers. One hashes a string with MD5 and returns uppercase hex. The other
 * reports the MAC address of the first active non-loopback network interface.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace DorriRo.Core.UtilityMethod
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class CommonMethod
    {
        /// <summary>
        /// 密码加密（MD5，大写十六进制）
        /// </summary>
        /// <param name="str">明文</param>
        /// <returns>密文</returns>
        public static string Encrypt(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                // BitConverter yields pairs like "0A-1B-…". Removing the dashes leaves exactly 32
                // uppercase hex characters for the 16-byte hash.
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// 获取本机MAC地址
        /// </summary>
        /// <returns>第一块已启用的非回环网卡的MAC地址，没有时为空</returns>
        public static string getMacAddr_Local()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Interfaces are checked in the order the OS returns them, and the first one that
                // is up and not loopback wins.
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives 12 uppercase hex digits with no separators.
                    return nic.GetPhysicalAddress().ToString();
                }
            }
            return string.Empty;
        }
    }
}
