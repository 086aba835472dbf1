using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd", IsNullable = false)]
    public partial class WorktagsResponse
    {

        private WorktagsResponseCompany[] allCompaniesField;

        private WorktagsResponseWorktag[] worktagsField;

        private WorktagsResponseWorkTagGroup[] worktagGroupsField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Company", IsNullable = false)]
        public WorktagsResponseCompany[] AllCompanies
        {
            get
            {
                return this.allCompaniesField;
            }
            set
            {
                this.allCompaniesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Worktag", IsNullable = false)]
        public WorktagsResponseWorktag[] Worktags
        {
            get
            {
                return this.worktagsField;
            }
            set
            {
                this.worktagsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("WorkTagGroup", IsNullable = false)]
        public WorktagsResponseWorkTagGroup[] WorktagGroups
        {
            get
            {
                return this.worktagGroupsField;
            }
            set
            {
                this.worktagGroupsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd")]
    public partial class WorktagsResponseWorktag
    {

        private string idField;

        private string iDTypeField;

        private string nameField;

        private string typeNameField;

        private WorktagsResponseWorktagCompany[] restrictedCompaniesField;

        private WorktagsResponseWorktagWorkTagGroup[] worktagGroupsField;

        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string IDType
        {
            get
            {
                return this.iDTypeField;
            }
            set
            {
                this.iDTypeField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string TypeName
        {
            get
            {
                return this.typeNameField;
            }
            set
            {
                this.typeNameField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Company", IsNullable = false)]
        public WorktagsResponseWorktagCompany[] RestrictedCompanies
        {
            get
            {
                return this.restrictedCompaniesField;
            }
            set
            {
                this.restrictedCompaniesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("WorkTagGroup", IsNullable = false)]
        public WorktagsResponseWorktagWorkTagGroup[] WorktagGroups
        {
            get
            {
                return this.worktagGroupsField;
            }
            set
            {
                this.worktagGroupsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd")]
    public partial class WorktagsResponseWorkTagGroup
    {

        private string worktagGroupIDField;

        private string[] restrictedCompaniesField;

        public string WorktagGroupID
        {
            get
            {
                return this.worktagGroupIDField;
            }
            set
            {
                this.worktagGroupIDField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CompanyID", IsNullable = false)]
        public string[] RestrictedCompanies
        {
            get
            {
                return this.restrictedCompaniesField;
            }
            set
            {
                this.restrictedCompaniesField = value;
            }
        }
    }



    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd")]
    public partial class WorktagsResponseWorktagCompany
    {

        private string companyIDField;

        public string CompanyID
        {
            get
            {
                return this.companyIDField;
            }
            set
            {
                this.companyIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsResponse.xsd")]
    public partial class WorktagsResponseWorktagWorkTagGroup
    {

        private string worktagGroupIDField;

        public string WorktagGroupID
        {
            get
            {
                return this.worktagGroupIDField;
            }
            set
            {
                this.worktagGroupIDField = value;
            }
        }
    }
}
