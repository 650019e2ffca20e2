namespace DorriRo.Model.SpeechRecognition
{
    /// <summary>
    /// 语义技能类别
    /// </summary>
    public enum SkillCategory
    {
        /// <summary>
        /// 查询数据（按名称查镜头）
        /// </summary>
        SearchData = 0,

        /// <summary>
        /// 序号
        /// </summary>
        SerialNumber = 1,

        /// <summary>
        /// 关闭镜头
        /// </summary>
        CloseChannel = 2
    }
}
