namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 设备分类
    /// </summary>
    public class EquipmentType
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }
    }
}
