using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/ActivityListRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/ActivityListRequest.xsd", IsNullable=false)]
    public partial class ActivityListRequest
    {
        private string activityField;

        private string descriptionField;

        public string Activity
        {
            get
            {
                return this.activityField;
            }
            set
            {
                this.activityField = value;
            }
        }

        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
    }
}
