namespace DorriRo.Model.Sys
{
    /// <summary>
    /// 服务类设备的服务器类型编码
    /// </summary>
    public static class DeviceTypeService
    {
        /// <summary>
        /// 结构化识别服务
        /// </summary>
        public const ushort 识别服务 = 3;
    }
}
