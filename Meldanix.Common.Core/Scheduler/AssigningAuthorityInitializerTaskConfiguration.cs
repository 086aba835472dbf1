using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// Settings of the assigning authority initializer task: the chart metadata fields that can
    /// carry an assigning authority, with their settings. Kept as an element, as clients send it.
    /// </summary>
    public class AssigningAuthorityInitializerTaskConfiguration : ModelBase, ISchedulerTaskConfiguration, IChartMetaDataList
    {
        private const string FieldsName = "Fields";

        public AssigningAuthorityInitializerTaskConfiguration()
        {
            Fields = new ChartMetaDataListModel();
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public AssigningAuthorityInitializerTaskConfiguration(Element element)
            : base(element)
        {
            Fields = new ChartMetaDataListModel(GetValue<ElementList>(FieldsName));
        }

        public long TaskID
        {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        public ChartMetaDataListModel Fields { get; set; }

        public Element ToElement()
        {
            SetValue(FieldsName, Fields == null ? null : Fields.BackingElementList);
            return BackingElement;
        }
    }
}
