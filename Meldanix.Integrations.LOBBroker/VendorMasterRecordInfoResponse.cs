namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd", IsNullable=false)]
    public class VendorMasterRecordInfoResponse {
        
        private VendorMasterRecordInfoResponseVendor[] vendorField;
        
        private string returnField;
        
        private string eRPNameField;
        
        private object eRPOutputField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Vendor")]
        public VendorMasterRecordInfoResponseVendor[] Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
        
        /// <remarks/>
        public string Return {
            get {
                return this.returnField;
            }
            set {
                this.returnField = value;
            }
        }
        
        /// <remarks/>
        public string ERPName {
            get {
                return this.eRPNameField;
            }
            set {
                this.eRPNameField = value;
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    public class VendorMasterRecordInfoResponseVendor {
        
        private string vendorIDField;
        
        private string vendorGroupField;
        
        private string vendorNameField;
        
        private VendorMasterRecordInfoResponseVendorVendorLocation[] vendorLocationsField;
        
        private VendorMasterRecordInfoResponseVendorBanks[] banksField;
        
        private VendorMasterRecordInfoResponseVendorTax[] taxField;
        
        private string vendorStatusField;
        
        private string vendorHoldFlagField;
        
        private string multipleLocationsExistField;
        
        private object eRPOutputField;
        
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
        public string VendorGroup {
            get {
                return this.vendorGroupField;
            }
            set {
                this.vendorGroupField = value;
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
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorLocation", IsNullable=false)]
        public VendorMasterRecordInfoResponseVendorVendorLocation[] VendorLocations {
            get {
                return this.vendorLocationsField;
            }
            set {
                this.vendorLocationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Banks")]
        public VendorMasterRecordInfoResponseVendorBanks[] Banks {
            get {
                return this.banksField;
            }
            set {
                this.banksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Tax")]
        public VendorMasterRecordInfoResponseVendorTax[] Tax {
            get {
                return this.taxField;
            }
            set {
                this.taxField = value;
            }
        }
        
        /// <remarks/>
        public string VendorStatus {
            get {
                return this.vendorStatusField;
            }
            set {
                this.vendorStatusField = value;
            }
        }
        
        /// <remarks/>
        public string VendorHoldFlag {
            get {
                return this.vendorHoldFlagField;
            }
            set {
                this.vendorHoldFlagField = value;
            }
        }
        
        /// <remarks/>
        public string MultipleLocationsExist {
            get {
                return this.multipleLocationsExistField;
            }
            set {
                this.multipleLocationsExistField = value;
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    public class VendorMasterRecordInfoResponseVendorVendorLocation {
        
        private string vendorLocationTypeField;
        
        private string vendorLocationIDField;
        
        private string vendorLocationNameField;
        
        private string termCodeField;
        
        private string termDescriptionField;
        
        private VendorMasterRecordInfoResponseVendorVendorLocationVendorAddress[] vendorAddressesField;
        
        private string vendorPhoneNumField;
        
        private string vendorFaxNumField;
        
        private string[] vendorURLAddressesField;
        
        private string vendorTAXIDField;
        
        private string vendorTAXCodeField;
        
        private string vendorVATRegNumField;
        
        private string vendorInvoiceCurrencyField;
        
        private object eRPOutputField;
        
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
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorAddress", IsNullable=false)]
        public VendorMasterRecordInfoResponseVendorVendorLocationVendorAddress[] VendorAddresses {
            get {
                return this.vendorAddressesField;
            }
            set {
                this.vendorAddressesField = value;
            }
        }
        
        /// <remarks/>
        public string VendorPhoneNum {
            get {
                return this.vendorPhoneNumField;
            }
            set {
                this.vendorPhoneNumField = value;
            }
        }
        
        /// <remarks/>
        public string VendorFaxNum {
            get {
                return this.vendorFaxNumField;
            }
            set {
                this.vendorFaxNumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("VendorURLAddress", IsNullable=false)]
        public string[] VendorURLAddresses {
            get {
                return this.vendorURLAddressesField;
            }
            set {
                this.vendorURLAddressesField = value;
            }
        }
        
        /// <remarks/>
        public string VendorTAXID {
            get {
                return this.vendorTAXIDField;
            }
            set {
                this.vendorTAXIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorTAXCode {
            get {
                return this.vendorTAXCodeField;
            }
            set {
                this.vendorTAXCodeField = value;
            }
        }
        
        /// <remarks/>
        public string VendorVATRegNum {
            get {
                return this.vendorVATRegNumField;
            }
            set {
                this.vendorVATRegNumField = value;
            }
        }
        
        /// <remarks/>
        public string VendorInvoiceCurrency {
            get {
                return this.vendorInvoiceCurrencyField;
            }
            set {
                this.vendorInvoiceCurrencyField = value;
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    public class VendorMasterRecordInfoResponseVendorVendorLocationVendorAddress {
        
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    public class VendorMasterRecordInfoResponseVendorBanks {
        
        private string vendorBankAccountField;
        
        private string vendorBankNumberField;
        
        private string vendorBankCountryField;
        
        private string vendorBankIBANField;
        
        private string vendorBankTypeField;
        
        private object eRPOutputField;
        
        /// <remarks/>
        public string VendorBankAccount {
            get {
                return this.vendorBankAccountField;
            }
            set {
                this.vendorBankAccountField = value;
            }
        }
        
        /// <remarks/>
        public string VendorBankNumber {
            get {
                return this.vendorBankNumberField;
            }
            set {
                this.vendorBankNumberField = value;
            }
        }
        
        /// <remarks/>
        public string VendorBankCountry {
            get {
                return this.vendorBankCountryField;
            }
            set {
                this.vendorBankCountryField = value;
            }
        }
        
        /// <remarks/>
        public string VendorBankIBAN {
            get {
                return this.vendorBankIBANField;
            }
            set {
                this.vendorBankIBANField = value;
            }
        }
        
        /// <remarks/>
        public string VendorBankType {
            get {
                return this.vendorBankTypeField;
            }
            set {
                this.vendorBankTypeField = value;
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorMasterRecordInfoResponse.xsd")]
    public class VendorMasterRecordInfoResponseVendorTax {
        
        private string withholdingTaxTypeField;
        
        private string withholdingTaxCodeField;
        
        private object eRPOutputField;
        
        /// <remarks/>
        public string WithholdingTaxType {
            get {
                return this.withholdingTaxTypeField;
            }
            set {
                this.withholdingTaxTypeField = value;
            }
        }
        
        /// <remarks/>
        public string WithholdingTaxCode {
            get {
                return this.withholdingTaxCodeField;
            }
            set {
                this.withholdingTaxCodeField = value;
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
