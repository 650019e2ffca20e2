using System;

namespace DorriRo.Model.Marker
{
    /// <summary>
    /// 镜头标签
    /// </summary>
    public class ChannelMarker
    {
        /// <summary>
        /// 标签ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属镜头ID
        /// </summary>
        public int BelongChanID { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedTime { get; set; }
    }
}
