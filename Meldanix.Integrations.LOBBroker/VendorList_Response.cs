namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("VendorListResponse", Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd", IsNullable=false)]
    public class VendorListResponse {
        
        private VendorListResponseVendorGroup[] vendorGroupsField;
        
        private VendorListResponseVendor[] vendorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorGroup", IsNullable=false)]
        public VendorListResponseVendorGroup[] VendorGroups {
            get {
                return this.vendorGroupsField;
            }
            set {
                this.vendorGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Vendor")]
        public VendorListResponseVendor[] Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public class VendorListResponseVendorGroup {
        
        private string idField;
        
        private string[] companiesField;
        
        /// <remarks/>
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CompanyID", IsNullable=false)]
        public string[] Companies {
            get {
                return this.companiesField;
            }
            set {
                this.companiesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public class VendorListResponseVendor {
        
        private string vendorIDField;
        
        private string vendorNameField;
        
        private string statusField;
        
        private string vendorGroupField;
        
        private VendorListResponseVendorVendorGroup[] vendorGroupsField;
        
        private VendorListResponseVendorCompany[] companiesField;
        
        private VendorListResponseVendorVendorLocation[] vendorLocationsField;
        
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
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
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
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorGroup", IsNullable=false)]
        public VendorListResponseVendorVendorGroup[] VendorGroups {
            get {
                return this.vendorGroupsField;
            }
            set {
                this.vendorGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Company", IsNullable=false)]
        public VendorListResponseVendorCompany[] Companies {
            get {
                return this.companiesField;
            }
            set {
                this.companiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorLocation", IsNullable=false)]
        public VendorListResponseVendorVendorLocation[] VendorLocations {
            get {
                return this.vendorLocationsField;
            }
            set {
                this.vendorLocationsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public class VendorListResponseVendorVendorLocation {
        
        private string vendorLocationTypeField;
        
        private string vendorLocationIDField;
        
        private string vendorLocationNameField;
        
        private string termCodeField;
        
        private string termDescriptionField;
        
        private string taxIDField;
        
        private string vATIDField;
        
        private string invoiceCurrencyField;
        
        private VendorListResponseVendorVendorLocationVendorAddress[] vendorAddressesField;
        
        private VendorListResponseVendorVendorLocationPhoneNumber[] phoneNumbersField;
        
        private string[] webSitesField;
        
        private string[] bankAccountNumbersField;
        
        /// <remarks/>
        public string VendorLocationType {
            get {
                return this.vendorLocationTypeField;
            }
            set {
                this.vendorLocationTypeField = value;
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
        public string VendorLocationName {
            get {
                return this.vendorLocationNameField;
            }
            set {
                this.vendorLocationNameField = value;
            }
        }
        
        /// <remarks/>
        public string TermCode {
            get {
                return this.termCodeField;
            }
            set {
                this.termCodeField = value;
            }
        }
        
        /// <remarks/>
        public string TermDescription {
            get {
                return this.termDescriptionField;
            }
            set {
                this.termDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string TaxID {
            get {
                return this.taxIDField;
            }
            set {
                this.taxIDField = value;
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
        public string InvoiceCurrency {
            get {
                return this.invoiceCurrencyField;
            }
            set {
                this.invoiceCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorAddress", IsNullable=false)]
        public VendorListResponseVendorVendorLocationVendorAddress[] VendorAddresses {
            get {
                return this.vendorAddressesField;
            }
            set {
                this.vendorAddressesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PhoneNumber", IsNullable=false)]
        public VendorListResponseVendorVendorLocationPhoneNumber[] PhoneNumbers {
            get {
                return this.phoneNumbersField;
            }
            set {
                this.phoneNumbersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WebSite", IsNullable=false)]
        public string[] WebSites {
            get {
                return this.webSitesField;
            }
            set {
                this.webSitesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("BankAccountNumber", IsNullable=false)]
        public string[] BankAccountNumbers {
            get {
                return this.bankAccountNumbersField;
            }
            set {
                this.bankAccountNumbersField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public class VendorListResponseVendorVendorLocationVendorAddress {
        
        private string vendorAddressTypeField;
        
        private string vendorAddressIDField;
        
        private string vendorAddress1Field;
        
        private string vendorAddress2Field;
        
        private string vendorAddress3Field;
        
        private string vendorAddress4Field;
        
        private string vendorCityField;
        
        private string vendorStateField;
        
        private string vendorPostalCodeField;
        
        private string vendorCountryField;
        
        private string vendorCountryCodeField;
        
        private object eRPOutputField;
        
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
        public string VendorAddressID {
            get {
                return this.vendorAddressIDField;
            }
            set {
                this.vendorAddressIDField = value;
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
        
        /// <remarks/>
        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }
}
