namespace Meldanix.Integrations.LOBBroker {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoRequest.xsd", IsNullable=false)]
    public class VendorMasterRecordInfoRequest {
        
        private string vendorIDField;
        
        private string vendorNameField;
        
        private string vendorGroupField;
        
        private string companyIDField;
        
        private string pONumberField;
        
        private string tAXIDField;
        
        private string vATIDField;
        
        private string vendorWebsiteField;
        
        private string vendorBankAccountNumberField;
        
        private string vendorLocationIDField;
        
        private string vendorAddressTypeField;
        
        private string[] phoneNumbersField;
        
        private VendorMasterRecordInfoRequestVendorAddress[] vendorAddressesField;
        
        private VendorMasterRecordInfoRequestOptions optionsField;
        
        private object extensionNodeField;
        
        /// <remarks/>
        public string VendorID {
            get {
                return this.vendorIDField;
            }
            set {
                this.vendorIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        /// <remarks/>
        public string VendorGroup {
            get {
                return this.vendorGroupField;
            }
            set {
                this.vendorGroupField = value;
            }
        }
        
        /// <remarks/>
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        /// <remarks/>
        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }
        
        /// <remarks/>
        public string TAXID {
            get {
                return this.tAXIDField;
            }
            set {
                this.tAXIDField = value;
            }
        }
        
        /// <remarks/>
        public string VATID {
            get {
                return this.vATIDField;
            }
            set {
                this.vATIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorWebsite {
            get {
                return this.vendorWebsiteField;
            }
            set {
                this.vendorWebsiteField = value;
            }
        }
        
        /// <remarks/>
        public string VendorBankAccountNumber {
            get {
                return this.vendorBankAccountNumberField;
            }
            set {
                this.vendorBankAccountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string VendorLocationID {
            get {
                return this.vendorLocationIDField;
            }
            set {
                this.vendorLocationIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddressType {
            get {
                return this.vendorAddressTypeField;
            }
            set {
                this.vendorAddressTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PhoneNumber", IsNullable=false)]
        public string[] PhoneNumbers {
            get {
                return this.phoneNumbersField;
            }
            set {
                this.phoneNumbersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorAddress", IsNullable=false)]
        public VendorMasterRecordInfoRequestVendorAddress[] VendorAddresses {
            get {
                return this.vendorAddressesField;
            }
            set {
                this.vendorAddressesField = value;
            }
        }
        
        /// <remarks/>
        public VendorMasterRecordInfoRequestOptions Options {
            get {
                return this.optionsField;
            }
            set {
                this.optionsField = value;
            }
        }
        
        /// <remarks/>
        public object ExtensionNode {
            get {
                return this.extensionNodeField;
            }
            set {
                this.extensionNodeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoRequest.xsd")]
    public class VendorMasterRecordInfoRequestVendorAddress {
        
        private string vendorAddressTypeField;
        
        private string vendorAddress1Field;
        
        private string vendorAddress2Field;
        
        private string vendorAddress3Field;
        
        private string vendorAddress4Field;
        
        private string vendorCityField;
        
        private string vendorStateField;
        
        private string vendorPostalCodeField;
        
        private string vendorCountryField;
        
        private string vendorCountryCodeField;
        
        /// <remarks/>
        public string VendorAddressType {
            get {
                return this.vendorAddressTypeField;
            }
            set {
                this.vendorAddressTypeField = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddress1 {
            get {
                return this.vendorAddress1Field;
            }
            set {
                this.vendorAddress1Field = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddress2 {
            get {
                return this.vendorAddress2Field;
            }
            set {
                this.vendorAddress2Field = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddress3 {
            get {
                return this.vendorAddress3Field;
            }
            set {
                this.vendorAddress3Field = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddress4 {
            get {
                return this.vendorAddress4Field;
            }
            set {
                this.vendorAddress4Field = value;
            }
        }
        
        /// <remarks/>
        public string VendorCity {
            get {
                return this.vendorCityField;
            }
            set {
                this.vendorCityField = value;
            }
        }
        
        /// <remarks/>
        public string VendorState {
            get {
                return this.vendorStateField;
            }
            set {
                this.vendorStateField = value;
            }
        }
        
        /// <remarks/>
        public string VendorPostalCode {
            get {
                return this.vendorPostalCodeField;
            }
            set {
                this.vendorPostalCodeField = value;
            }
        }
        
        /// <remarks/>
        public string VendorCountry {
            get {
                return this.vendorCountryField;
            }
            set {
                this.vendorCountryField = value;
            }
        }
        
        /// <remarks/>
        public string VendorCountryCode {
            get {
                return this.vendorCountryCodeField;
            }
            set {
                this.vendorCountryCodeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoRequest.xsd")]
    public class VendorMasterRecordInfoRequestOptions {
        
        private string briefResultsField;
        
        private string vendorAddressTypeField;
        
        private string returnAllMatchesField;
        
        private string vendorLocationTypeField;
        
        /// <remarks/>
        public string BriefResults {
            get {
                return this.briefResultsField;
            }
            set {
                this.briefResultsField = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddressType {
            get {
                return this.vendorAddressTypeField;
            }
            set {
                this.vendorAddressTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ReturnAllMatches {
            get {
                return this.returnAllMatchesField;
            }
            set {
                this.returnAllMatchesField = value;
            }
        }
        
        /// <remarks/>
        public string VendorLocationType {
            get {
                return this.vendorLocationTypeField;
            }
            set {
                this.vendorLocationTypeField = value;
            }
        }
    }
}
