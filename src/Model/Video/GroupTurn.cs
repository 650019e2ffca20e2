namespace DorriRo.Model.Video
{
    /// <summary>
    /// 轮询组
    /// </summary>
    public class GroupTurn
    {
        /// <summary>
        /// 轮询组ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 轮询组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 可用用户列表
        /// </summary>
        public string UserList { get; set; }
    }
}
