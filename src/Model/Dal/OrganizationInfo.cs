namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 组织机构信息
    /// </summary>
    public class OrganizationInfo
    {
        /// <summary>
        /// 机构ID
        /// </summary>
        public string Org_ID { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string Org_Name { get; set; }
    }
}
