using System.Xml.Serialization;

namespace Meldanix.Core {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting {
        
        private bool isActiveField;
        
        private bool isActiveFieldSpecified;
        
        private long filterOperationField;
        
        private bool filterOperationFieldSpecified;
        
        private string filterFieldField;
        
        private string filterValueField;
        
        private bool filterCaseSensitiveField;
        
        private bool filterCaseSensitiveFieldSpecified;
        
        private string sortField1Field;
        
        private long sortOperation1Field;
        
        private bool sortOperation1FieldSpecified;
        
        private string sortField2Field;
        
        private long sortOperation2Field;
        
        private bool sortOperation2FieldSpecified;
        
        private string sortField3Field;
        
        private long sortOperation3Field;
        
        private bool sortOperation3FieldSpecified;
        
        private bool forcedNonSortField;
        
        private bool forcedNonSortFieldSpecified;
        
        private string modeVerboseField;
        
        private bool skipIndicatorField;
        
        private bool skipIndicatorFieldSpecified;
        
        private string skipCharField;
        
        private string filterExpressionField;
        
        private bool indicatorAfterField;
        
        private bool indicatorAfterFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsActive {
            get {
                return this.isActiveField;
            }
            set {
                this.isActiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsActiveSpecified {
            get {
                return this.isActiveFieldSpecified;
            }
            set {
                this.isActiveFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FilterOperation {
            get {
                return this.filterOperationField;
            }
            set {
                this.filterOperationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilterOperationSpecified {
            get {
                return this.filterOperationFieldSpecified;
            }
            set {
                this.filterOperationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FilterField {
            get {
                return this.filterFieldField;
            }
            set {
                this.filterFieldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FilterValue {
            get {
                return this.filterValueField;
            }
            set {
                this.filterValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FilterCaseSensitive {
            get {
                return this.filterCaseSensitiveField;
            }
            set {
                this.filterCaseSensitiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilterCaseSensitiveSpecified {
            get {
                return this.filterCaseSensitiveFieldSpecified;
            }
            set {
                this.filterCaseSensitiveFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SortField1 {
            get {
                return this.sortField1Field;
            }
            set {
                this.sortField1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long SortOperation1 {
            get {
                return this.sortOperation1Field;
            }
            set {
                this.sortOperation1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SortOperation1Specified {
            get {
                return this.sortOperation1FieldSpecified;
            }
            set {
                this.sortOperation1FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SortField2 {
            get {
                return this.sortField2Field;
            }
            set {
                this.sortField2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long SortOperation2 {
            get {
                return this.sortOperation2Field;
            }
            set {
                this.sortOperation2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SortOperation2Specified {
            get {
                return this.sortOperation2FieldSpecified;
            }
            set {
                this.sortOperation2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SortField3 {
            get {
                return this.sortField3Field;
            }
            set {
                this.sortField3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long SortOperation3 {
            get {
                return this.sortOperation3Field;
            }
            set {
                this.sortOperation3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SortOperation3Specified {
            get {
                return this.sortOperation3FieldSpecified;
            }
            set {
                this.sortOperation3FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ForcedNonSort {
            get {
                return this.forcedNonSortField;
            }
            set {
                this.forcedNonSortField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForcedNonSortSpecified {
            get {
                return this.forcedNonSortFieldSpecified;
            }
            set {
                this.forcedNonSortFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ModeVerbose {
            get {
                return this.modeVerboseField;
            }
            set {
                this.modeVerboseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SkipIndicator {
            get {
                return this.skipIndicatorField;
            }
            set {
                this.skipIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SkipIndicatorSpecified {
            get {
                return this.skipIndicatorFieldSpecified;
            }
            set {
                this.skipIndicatorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SkipChar {
            get {
                return this.skipCharField;
            }
            set {
                this.skipCharField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FilterExpression {
            get {
                return this.filterExpressionField;
            }
            set {
                this.filterExpressionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IndicatorAfter {
            get {
                return this.indicatorAfterField;
            }
            set {
                this.indicatorAfterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndicatorAfterSpecified {
            get {
                return this.indicatorAfterFieldSpecified;
            }
            set {
                this.indicatorAfterFieldSpecified = value;
            }
        }
    }
}
