namespace DocuSignService.DocuSignWS {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class CompositeTemplate {
        
        private ServerTemplate[] serverTemplatesField;
        
        private InlineTemplate[] inlineTemplatesField;
        
        private PDFMetaDataTemplate pDFMetaDataTemplateField;
        
        private Document documentField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ServerTemplate[] ServerTemplates {
            get {
                return this.serverTemplatesField;
            }
            set {
                this.serverTemplatesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public InlineTemplate[] InlineTemplates {
            get {
                return this.inlineTemplatesField;
            }
            set {
                this.inlineTemplatesField = value;
            }
        }
        
        /// <remarks/>
        public PDFMetaDataTemplate PDFMetaDataTemplate {
            get {
                return this.pDFMetaDataTemplateField;
            }
            set {
                this.pDFMetaDataTemplateField = value;
            }
        }
        
        /// <remarks/>
        public Document Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeInformation {
        
        private string transactionIDField;
        
        private bool asynchronousField;

        private bool asynchronousFieldSpecified;
        
        private string accountIdField;
        
        private string emailBlurbField;
        
        private string subjectField;
        
        private SigningLocationCode signingLocationField;

        private bool signingLocationFieldSpecified;
        
        private CustomField[] customFieldsField;
        
        private VaultingOptions vaultingOptionsField;
        
        private bool autoNavigationField;

        private bool autoNavigationFieldSpecified;
        
        private bool envelopeIdStampingField;

        private bool envelopeIdStampingFieldSpecified;
        
        private bool authoritativeCopyField;

        private bool authoritativeCopyFieldSpecified;

        private Notification notificationField;
        
        private bool enforceSignerVisibilityField;

        private bool enforceSignerVisibilityFieldSpecified;
        
        private bool enableWetSignField;

        private bool enableWetSignFieldSpecified;
        
        private bool allowRecipientRecursionField;

        private bool allowRecipientRecursionFieldSpecified;
        
        private bool allowMarkupField;

        private bool allowMarkupFieldSpecified;
        
        private string brandIdField;
        
        private EventNotification eventNotificationField;
        
        private bool allowReassignField;

        private bool allowReassignFieldSpecified;
        
        private string accessibilityField;
        
        private bool messageLockField;

        private bool messageLockFieldSpecified;
        
        private bool recipientsLockField;

        private bool recipientsLockFieldSpecified;
        
        private bool useDisclosureField;

        private bool useDisclosureFieldSpecified;

        private EmailSettings emailSettingsField;

        /// <remarks/>
        public string TransactionID {
            get {
                return this.transactionIDField;
            }
            set {
                this.transactionIDField = value;
            }
        }
        
        /// <remarks/>
        public bool Asynchronous {
            get {
                return this.asynchronousField;
            }
            set {
                this.asynchronousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AsynchronousSpecified {
            get {
                return this.asynchronousFieldSpecified;
            }
            set {
                this.asynchronousFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string AccountId {
            get {
                return this.accountIdField;
            }
            set {
                this.accountIdField = value;
            }
        }
        
        /// <remarks/>
        public string EmailBlurb {
            get {
                return this.emailBlurbField;
            }
            set {
                this.emailBlurbField = value;
            }
        }
        
        /// <remarks/>
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        public SigningLocationCode SigningLocation {
            get {
                return this.signingLocationField;
            }
            set {
                this.signingLocationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigningLocationSpecified {
            get {
                return this.signingLocationFieldSpecified;
            }
            set {
                this.signingLocationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public CustomField[] CustomFields {
            get {
                return this.customFieldsField;
            }
            set {
                this.customFieldsField = value;
            }
        }
        
        /// <remarks/>
        public VaultingOptions VaultingOptions {
            get {
                return this.vaultingOptionsField;
            }
            set {
                this.vaultingOptionsField = value;
            }
        }
        
        /// <remarks/>
        public bool AutoNavigation {
            get {
                return this.autoNavigationField;
            }
            set {
                this.autoNavigationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoNavigationSpecified {
            get {
                return this.autoNavigationFieldSpecified;
            }
            set {
                this.autoNavigationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool EnvelopeIdStamping {
            get {
                return this.envelopeIdStampingField;
            }
            set {
                this.envelopeIdStampingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnvelopeIdStampingSpecified {
            get {
                return this.envelopeIdStampingFieldSpecified;
            }
            set {
                this.envelopeIdStampingFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool AuthoritativeCopy {
            get {
                return this.authoritativeCopyField;
            }
            set {
                this.authoritativeCopyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthoritativeCopySpecified {
            get {
                return this.authoritativeCopyFieldSpecified;
            }
            set {
                this.authoritativeCopyFieldSpecified = value;
            }
        }

        /// <remarks/>
        public Notification Notification {
            get {
                return this.notificationField;
            }
            set {
                this.notificationField = value;
            }
        }
        
        /// <remarks/>
        public bool EnforceSignerVisibility {
            get {
                return this.enforceSignerVisibilityField;
            }
            set {
                this.enforceSignerVisibilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnforceSignerVisibilitySpecified {
            get {
                return this.enforceSignerVisibilityFieldSpecified;
            }
            set {
                this.enforceSignerVisibilityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool EnableWetSign {
            get {
                return this.enableWetSignField;
            }
            set {
                this.enableWetSignField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableWetSignSpecified {
            get {
                return this.enableWetSignFieldSpecified;
            }
            set {
                this.enableWetSignFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool AllowRecipientRecursion {
            get {
                return this.allowRecipientRecursionField;
            }
            set {
                this.allowRecipientRecursionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowRecipientRecursionSpecified {
            get {
                return this.allowRecipientRecursionFieldSpecified;
            }
            set {
                this.allowRecipientRecursionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool AllowMarkup {
            get {
                return this.allowMarkupField;
            }
            set {
                this.allowMarkupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowMarkupSpecified {
            get {
                return this.allowMarkupFieldSpecified;
            }
            set {
                this.allowMarkupFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string BrandId {
            get {
                return this.brandIdField;
            }
            set {
                this.brandIdField = value;
            }
        }
        
        /// <remarks/>
        public EventNotification EventNotification {
            get {
                return this.eventNotificationField;
            }
            set {
                this.eventNotificationField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowReassign {
            get {
                return this.allowReassignField;
            }
            set {
                this.allowReassignField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowReassignSpecified {
            get {
                return this.allowReassignFieldSpecified;
            }
            set {
                this.allowReassignFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Accessibility {
            get {
                return this.accessibilityField;
            }
            set {
                this.accessibilityField = value;
            }
        }
        
        /// <remarks/>
        public bool MessageLock {
            get {
                return this.messageLockField;
            }
            set {
                this.messageLockField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MessageLockSpecified {
            get {
                return this.messageLockFieldSpecified;
            }
            set {
                this.messageLockFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool RecipientsLock {
            get {
                return this.recipientsLockField;
            }
            set {
                this.recipientsLockField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecipientsLockSpecified {
            get {
                return this.recipientsLockFieldSpecified;
            }
            set {
                this.recipientsLockFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool UseDisclosure {
            get {
                return this.useDisclosureField;
            }
            set {
                this.useDisclosureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseDisclosureSpecified {
            get {
                return this.useDisclosureFieldSpecified;
            }
            set {
                this.useDisclosureFieldSpecified = value;
            }
        }

        /// <remarks/>
        public EmailSettings EmailSettings {
            get {
                return this.emailSettingsField;
            }
            set {
                this.emailSettingsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class VaultingOptions {
        
        private VaultingModeCode vaultingModeField;
        
        private string eODTransactionNameField;
        
        private string eODDocumentNameField;
        
        private string eODDocumentDescriptionField;

        /// <remarks/>
        public VaultingModeCode VaultingMode {
            get {
                return this.vaultingModeField;
            }
            set {
                this.vaultingModeField = value;
            }
        }
        
        /// <remarks/>
        public string EODTransactionName {
            get {
                return this.eODTransactionNameField;
            }
            set {
                this.eODTransactionNameField = value;
            }
        }
        
        /// <remarks/>
        public string EODDocumentName {
            get {
                return this.eODDocumentNameField;
            }
            set {
                this.eODDocumentNameField = value;
            }
        }
        
        /// <remarks/>
        public string EODDocumentDescription {
            get {
                return this.eODDocumentDescriptionField;
            }
            set {
                this.eODDocumentDescriptionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Notification {
        
        private bool useAccountDefaultsField;

        private bool useAccountDefaultsFieldSpecified;
        
        private Reminders remindersField;
        
        private Expirations expirationsField;
        
        /// <remarks/>
        public bool UseAccountDefaults {
            get {
                return this.useAccountDefaultsField;
            }
            set {
                this.useAccountDefaultsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseAccountDefaultsSpecified {
            get {
                return this.useAccountDefaultsFieldSpecified;
            }
            set {
                this.useAccountDefaultsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public Reminders Reminders {
            get {
                return this.remindersField;
            }
            set {
                this.remindersField = value;
            }
        }
        
        /// <remarks/>
        public Expirations Expirations {
            get {
                return this.expirationsField;
            }
            set {
                this.expirationsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Reminders {
        
        private bool reminderEnabledField;
        
        private string reminderDelayField;
        
        private string reminderFrequencyField;
        
        /// <remarks/>
        public bool ReminderEnabled {
            get {
                return this.reminderEnabledField;
            }
            set {
                this.reminderEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ReminderDelay {
            get {
                return this.reminderDelayField;
            }
            set {
                this.reminderDelayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ReminderFrequency {
            get {
                return this.reminderFrequencyField;
            }
            set {
                this.reminderFrequencyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Expirations {
        
        private bool expireEnabledField;
        
        private string expireAfterField;
        
        private string expireWarnField;
        
        /// <remarks/>
        public bool ExpireEnabled {
            get {
                return this.expireEnabledField;
            }
            set {
                this.expireEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ExpireAfter {
            get {
                return this.expireAfterField;
            }
            set {
                this.expireAfterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ExpireWarn {
            get {
                return this.expireWarnField;
            }
            set {
                this.expireWarnField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EventNotification {
        
        private string uRLField;
        
        private bool loggingEnabledField;

        private bool loggingEnabledFieldSpecified;
        
        private bool requireAcknowledgmentField;

        private bool requireAcknowledgmentFieldSpecified;
        
        private bool useSoapInterfaceField;

        private bool useSoapInterfaceFieldSpecified;
        
        private string soapNameSpaceField;
        
        private bool includeCertificateWithSoapField;

        private bool includeCertificateWithSoapFieldSpecified;
        
        private bool signMessageWithX509CertField;

        private bool signMessageWithX509CertFieldSpecified;
        
        private bool includeDocumentsField;

        private bool includeDocumentsFieldSpecified;
        
        private bool includeTimeZoneField;

        private bool includeTimeZoneFieldSpecified;
        
        private bool includeEnvelopeVoidReasonField;

        private bool includeEnvelopeVoidReasonFieldSpecified;
        
        private bool includeSenderAccountAsCustomFieldField;

        private bool includeSenderAccountAsCustomFieldFieldSpecified;
        
        private EnvelopeEvent[] envelopeEventsField;
        
        private RecipientEvent[] recipientEventsField;
        
        /// <remarks/>
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        public bool LoggingEnabled {
            get {
                return this.loggingEnabledField;
            }
            set {
                this.loggingEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoggingEnabledSpecified {
            get {
                return this.loggingEnabledFieldSpecified;
            }
            set {
                this.loggingEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool RequireAcknowledgment {
            get {
                return this.requireAcknowledgmentField;
            }
            set {
                this.requireAcknowledgmentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequireAcknowledgmentSpecified {
            get {
                return this.requireAcknowledgmentFieldSpecified;
            }
            set {
                this.requireAcknowledgmentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool UseSoapInterface {
            get {
                return this.useSoapInterfaceField;
            }
            set {
                this.useSoapInterfaceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseSoapInterfaceSpecified {
            get {
                return this.useSoapInterfaceFieldSpecified;
            }
            set {
                this.useSoapInterfaceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string SoapNameSpace {
            get {
                return this.soapNameSpaceField;
            }
            set {
                this.soapNameSpaceField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeCertificateWithSoap {
            get {
                return this.includeCertificateWithSoapField;
            }
            set {
                this.includeCertificateWithSoapField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeCertificateWithSoapSpecified {
            get {
                return this.includeCertificateWithSoapFieldSpecified;
            }
            set {
                this.includeCertificateWithSoapFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool SignMessageWithX509Cert {
            get {
                return this.signMessageWithX509CertField;
            }
            set {
                this.signMessageWithX509CertField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SignMessageWithX509CertSpecified {
            get {
                return this.signMessageWithX509CertFieldSpecified;
            }
            set {
                this.signMessageWithX509CertFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeDocuments {
            get {
                return this.includeDocumentsField;
            }
            set {
                this.includeDocumentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeDocumentsSpecified {
            get {
                return this.includeDocumentsFieldSpecified;
            }
            set {
                this.includeDocumentsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeTimeZone {
            get {
                return this.includeTimeZoneField;
            }
            set {
                this.includeTimeZoneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeTimeZoneSpecified {
            get {
                return this.includeTimeZoneFieldSpecified;
            }
            set {
                this.includeTimeZoneFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeEnvelopeVoidReason {
            get {
                return this.includeEnvelopeVoidReasonField;
            }
            set {
                this.includeEnvelopeVoidReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeEnvelopeVoidReasonSpecified {
            get {
                return this.includeEnvelopeVoidReasonFieldSpecified;
            }
            set {
                this.includeEnvelopeVoidReasonFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeSenderAccountAsCustomField {
            get {
                return this.includeSenderAccountAsCustomFieldField;
            }
            set {
                this.includeSenderAccountAsCustomFieldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeSenderAccountAsCustomFieldSpecified {
            get {
                return this.includeSenderAccountAsCustomFieldFieldSpecified;
            }
            set {
                this.includeSenderAccountAsCustomFieldFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public EnvelopeEvent[] EnvelopeEvents {
            get {
                return this.envelopeEventsField;
            }
            set {
                this.envelopeEventsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RecipientEvent[] RecipientEvents {
            get {
                return this.recipientEventsField;
            }
            set {
                this.recipientEventsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeEvent {
        
        private EnvelopeEventStatusCode envelopeEventStatusCodeField;
        
        private bool includeDocumentsField;
        
        /// <remarks/>
        public EnvelopeEventStatusCode EnvelopeEventStatusCode {
            get {
                return this.envelopeEventStatusCodeField;
            }
            set {
                this.envelopeEventStatusCodeField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeDocuments {
            get {
                return this.includeDocumentsField;
            }
            set {
                this.includeDocumentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class RecipientEvent {
        
        private RecipientEventStatusCode recipientEventStatusCodeField;
        
        private bool includeDocumentsField;
        
        /// <remarks/>
        public RecipientEventStatusCode RecipientEventStatusCode {
            get {
                return this.recipientEventStatusCodeField;
            }
            set {
                this.recipientEventStatusCodeField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeDocuments {
            get {
                return this.includeDocumentsField;
            }
            set {
                this.includeDocumentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EmailSettings {
        
        private string replyEmailAddressOverrideField;
        
        private string replyEmailNameOverrideField;
        
        private BCCEmailAddress[] bCCEmailAddressesField;
        
        /// <remarks/>
        public string ReplyEmailAddressOverride {
            get {
                return this.replyEmailAddressOverrideField;
            }
            set {
                this.replyEmailAddressOverrideField = value;
            }
        }
        
        /// <remarks/>
        public string ReplyEmailNameOverride {
            get {
                return this.replyEmailNameOverrideField;
            }
            set {
                this.replyEmailNameOverrideField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BCCEmailAddress[] BCCEmailAddresses {
            get {
                return this.bCCEmailAddressesField;
            }
            set {
                this.bCCEmailAddressesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class BCCEmailAddress {
        
        private string emailField;
        
        private int bCCEmailAddressIdField;

        private bool bCCEmailAddressIdFieldSpecified;
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        public int BCCEmailAddressId {
            get {
                return this.bCCEmailAddressIdField;
            }
            set {
                this.bCCEmailAddressIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCCEmailAddressIdSpecified {
            get {
                return this.bCCEmailAddressIdFieldSpecified;
            }
            set {
                this.bCCEmailAddressIdFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class TemplateReferenceFieldDataDataValue {
        
        private string tabLabelField;
        
        private string valueField;
        
        /// <remarks/>
        public string TabLabel {
            get {
                return this.tabLabelField;
            }
            set {
                this.tabLabelField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class TemplateReferenceFieldData {
        
        private TemplateReferenceFieldDataDataValue[] dataValuesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DataValue", IsNullable=false)]
        public TemplateReferenceFieldDataDataValue[] DataValues {
            get {
                return this.dataValuesField;
            }
            set {
                this.dataValuesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class TemplateReferenceRoleAssignment {
        
        private string roleNameField;
        
        private string recipientIDField;
        
        /// <remarks/>
        public string RoleName {
            get {
                return this.roleNameField;
            }
            set {
                this.roleNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string RecipientID {
            get {
                return this.recipientIDField;
            }
            set {
                this.recipientIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class TemplateReference {
        
        private TemplateLocationCode templateLocationField;
        
        private string templateField;
        
        private Document documentField;
        
        private TemplateReferenceRoleAssignment[] roleAssignmentsField;
        
        private TemplateReferenceFieldData fieldDataField;
        
        private Tab[] additionalTabsField;
        
        private string sequenceField;
        
        private Attachment[] templateAttachmentsField;

        public TemplateReference() {
            this.templateLocationField = TemplateLocationCode.SOAP;
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(TemplateLocationCode.SOAP)]
        public TemplateLocationCode TemplateLocation {
            get {
                return this.templateLocationField;
            }
            set {
                this.templateLocationField = value;
            }
        }
        
        /// <remarks/>
        public string Template {
            get {
                return this.templateField;
            }
            set {
                this.templateField = value;
            }
        }
        
        /// <remarks/>
        public Document Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RoleAssignment", IsNullable=false)]
        public TemplateReferenceRoleAssignment[] RoleAssignments {
            get {
                return this.roleAssignmentsField;
            }
            set {
                this.roleAssignmentsField = value;
            }
        }
        
        /// <remarks/>
        public TemplateReferenceFieldData FieldData {
            get {
                return this.fieldDataField;
            }
            set {
                this.fieldDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Tab[] AdditionalTabs {
            get {
                return this.additionalTabsField;
            }
            set {
                this.additionalTabsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string Sequence {
            get {
                return this.sequenceField;
            }
            set {
                this.sequenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Attachment[] TemplateAttachments {
            get {
                return this.templateAttachmentsField;
            }
            set {
                this.templateAttachmentsField = value;
            }
        }
    }
}
