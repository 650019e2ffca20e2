using System.Collections.ObjectModel;

namespace DorriRo.Model.Alarm
{
    /// <summary>
    /// 报警处理步骤
    /// </summary>
    public class StepItem
    {
        /// <summary>
        /// 步骤ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父步骤ID，0为顶层
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 模板ID
        /// </summary>
        public int TemplateID { get; set; }

        /// <summary>
        /// 步骤名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 子步骤
        /// </summary>
        public ObservableCollection<StepItem> StepChildItem { get; set; }
    }
}
