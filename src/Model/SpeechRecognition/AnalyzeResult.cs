using System.Collections.Generic;
using DorriRo.Model.Video;

namespace DorriRo.Model.SpeechRecognition
{
    /// <summary>
    /// 语义分析结果
    /// </summary>
    public class AnalyzeResult
    {
        /// <summary>
        /// 技能类别
        /// </summary>
        public SkillCategory skillCategory { get; set; }

        /// <summary>
        /// 结果数据
        /// </summary>
        public string strResult { get; set; }

        /// <summary>
        /// 匹配的镜头
        /// </summary>
        public List<ChannelInfo> ChannelList { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Number { get; set; }
    }
}
