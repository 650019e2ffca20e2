namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class EquipmentInfo
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 设备分类ID
        /// </summary>
        public int EquipmentType { get; set; }
    }
}
