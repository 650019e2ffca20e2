namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 用户权限
    /// </summary>
    public class UserRight
    {
        /// <summary>
        /// 权限ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
    }
}
