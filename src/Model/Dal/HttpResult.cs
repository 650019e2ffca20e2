namespace DorriRo.Model.Dal
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class HttpResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object result { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public int statusCode { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string message { get; set; }
    }
}
