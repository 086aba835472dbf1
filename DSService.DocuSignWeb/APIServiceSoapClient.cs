#pragma warning disable 1591

namespace DSService.DocuSignWeb {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class APIServiceSoapClient : System.ServiceModel.ClientBase<DSService.DocuSignWeb.APIServiceSoap>, DSService.DocuSignWeb.APIServiceSoap {
        
        public APIServiceSoapClient() {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public APIServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public APIServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus CreateEnvelope(DSService.DocuSignWeb.Envelope Envelope) {
            return base.Channel.CreateEnvelope(Envelope);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> CreateEnvelopeAsync(DSService.DocuSignWeb.Envelope Envelope) {
            return base.Channel.CreateEnvelopeAsync(Envelope);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus CreateAndSendEnvelope(DSService.DocuSignWeb.Envelope Envelope) {
            return base.Channel.CreateAndSendEnvelope(Envelope);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> CreateAndSendEnvelopeAsync(DSService.DocuSignWeb.Envelope Envelope) {
            return base.Channel.CreateAndSendEnvelopeAsync(Envelope);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus SendEnvelope(string EnvelopeId, string AccountId) {
            return base.Channel.SendEnvelope(EnvelopeId, AccountId);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> SendEnvelopeAsync(string EnvelopeId, string AccountId) {
            return base.Channel.SendEnvelopeAsync(EnvelopeId, AccountId);
        }
        
        public DSService.DocuSignWeb.CorrectionStatus CorrectAndResendEnvelope(DSService.DocuSignWeb.Correction Correction) {
            return base.Channel.CorrectAndResendEnvelope(Correction);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.CorrectionStatus> CorrectAndResendEnvelopeAsync(DSService.DocuSignWeb.Correction Correction) {
            return base.Channel.CorrectAndResendEnvelopeAsync(Correction);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestPDFNoWaterMark(string EnvelopeID) {
            return base.Channel.RequestPDFNoWaterMark(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestPDFNoWaterMarkAsync(string EnvelopeID) {
            return base.Channel.RequestPDFNoWaterMarkAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestPDFWithOptions(string EnvelopeID, DSService.DocuSignWeb.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFWithOptions(EnvelopeID, PDFOptions);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestPDFWithOptionsAsync(string EnvelopeID, DSService.DocuSignWeb.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFWithOptionsAsync(EnvelopeID, PDFOptions);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestPDFRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail, DSService.DocuSignWeb.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFRecipientsView(EnvelopeID, RecipientName, RecipientEmail, PDFOptions);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestPDFRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail, DSService.DocuSignWeb.PDFOptions PDFOptions) {
            return base.Channel.RequestPDFRecipientsViewAsync(EnvelopeID, RecipientName, RecipientEmail, PDFOptions);
        }
        
        public DSService.DocuSignWeb.DocumentPDFs RequestPDFsWithOptions(string EnvelopeID, DSService.DocuSignWeb.PDFsOptions PDFsOptions) {
            return base.Channel.RequestPDFsWithOptions(EnvelopeID, PDFsOptions);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocumentPDFs> RequestPDFsWithOptionsAsync(string EnvelopeID, DSService.DocuSignWeb.PDFsOptions PDFsOptions) {
            return base.Channel.RequestPDFsWithOptionsAsync(EnvelopeID, PDFsOptions);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestPDF(string EnvelopeID) {
            return base.Channel.RequestPDF(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestPDFAsync(string EnvelopeID) {
            return base.Channel.RequestPDFAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestPDFWithCert(string EnvelopeID, bool AddWaterMark) {
            return base.Channel.RequestPDFWithCert(EnvelopeID, AddWaterMark);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestPDFWithCertAsync(string EnvelopeID, bool AddWaterMark) {
            return base.Channel.RequestPDFWithCertAsync(EnvelopeID, AddWaterMark);
        }
        
        public DSService.DocuSignWeb.DocumentPDFs RequestCertificate(string EnvelopeID) {
            return base.Channel.RequestCertificate(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocumentPDFs> RequestCertificateAsync(string EnvelopeID) {
            return base.Channel.RequestCertificateAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.DocumentPDFs RequestDocumentPDFs(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFs(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocumentPDFs> RequestDocumentPDFsAsync(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFsAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.DocumentPDFs RequestDocumentPDFsEx(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFsEx(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocumentPDFs> RequestDocumentPDFsExAsync(string EnvelopeID) {
            return base.Channel.RequestDocumentPDFsExAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.DocumentPDFs RequestDocumentPDFsRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail) {
            return base.Channel.RequestDocumentPDFsRecipientsView(EnvelopeID, RecipientName, RecipientEmail);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocumentPDFs> RequestDocumentPDFsRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail) {
            return base.Channel.RequestDocumentPDFsRecipientsViewAsync(EnvelopeID, RecipientName, RecipientEmail);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus RequestStatusEx(string EnvelopeID) {
            return base.Channel.RequestStatusEx(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> RequestStatusExAsync(string EnvelopeID) {
            return base.Channel.RequestStatusExAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus RequestStatus(string EnvelopeID) {
            return base.Channel.RequestStatus(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> RequestStatusAsync(string EnvelopeID) {
            return base.Channel.RequestStatusAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus RequestStatusWithDocumentFields(string EnvelopeID) {
            return base.Channel.RequestStatusWithDocumentFields(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> RequestStatusWithDocumentFieldsAsync(string EnvelopeID) {
            return base.Channel.RequestStatusWithDocumentFieldsAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.FilteredEnvelopeStatusChanges RequestStatusCodes(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusCodes(EnvelopeStatusFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FilteredEnvelopeStatusChanges> RequestStatusCodesAsync(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusCodesAsync(EnvelopeStatusFilter);
        }
        
        public DSService.DocuSignWeb.FilteredEnvelopeStatusChanges RequestStatusChanges(DSService.DocuSignWeb.EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter) {
            return base.Channel.RequestStatusChanges(EnvelopeStatusChangeFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FilteredEnvelopeStatusChanges> RequestStatusChangesAsync(DSService.DocuSignWeb.EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter) {
            return base.Channel.RequestStatusChangesAsync(EnvelopeStatusChangeFilter);
        }
        
        public DSService.DocuSignWeb.FilteredEnvelopeStatuses RequestStatusesEx(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesEx(EnvelopeStatusFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FilteredEnvelopeStatuses> RequestStatusesExAsync(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesExAsync(EnvelopeStatusFilter);
        }
        
        public DSService.DocuSignWeb.FilteredEnvelopeStatuses RequestStatuses(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatuses(EnvelopeStatusFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FilteredEnvelopeStatuses> RequestStatusesAsync(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesAsync(EnvelopeStatusFilter);
        }
        
        public DSService.DocuSignWeb.FilteredEnvelopeStatuses RequestStatusesWithDocumentFields(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesWithDocumentFields(EnvelopeStatusFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FilteredEnvelopeStatuses> RequestStatusesWithDocumentFieldsAsync(DSService.DocuSignWeb.EnvelopeStatusFilter EnvelopeStatusFilter) {
            return base.Channel.RequestStatusesWithDocumentFieldsAsync(EnvelopeStatusFilter);
        }
        
        public DSService.DocuSignWeb.RecipientEsignList GetRecipientEsignList(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientEsignList(UserName, SenderEmail, SenderAccountId, RecipientEmail);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.RecipientEsignList> GetRecipientEsignListAsync(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientEsignListAsync(UserName, SenderEmail, SenderAccountId, RecipientEmail);
        }
        
        public DSService.DocuSignWeb.RecipientList GetRecipientList(string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientList(SenderAccountId, RecipientEmail);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.RecipientList> GetRecipientListAsync(string SenderAccountId, string RecipientEmail) {
            return base.Channel.GetRecipientListAsync(SenderAccountId, RecipientEmail);
        }
        
        public DSService.DocuSignWeb.BrandResults DeleteAccountBrands(string AccountId, DSService.DocuSignWeb.BrandDeleteRequest BrandDeleteRequest) {
            return base.Channel.DeleteAccountBrands(AccountId, BrandDeleteRequest);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.BrandResults> DeleteAccountBrandsAsync(string AccountId, DSService.DocuSignWeb.BrandDeleteRequest BrandDeleteRequest) {
            return base.Channel.DeleteAccountBrandsAsync(AccountId, BrandDeleteRequest);
        }
        
        public DSService.DocuSignWeb.BrandResults CreateAccountBrands(string AccountId, DSService.DocuSignWeb.BrandDefinitions BrandDefinitions) {
            return base.Channel.CreateAccountBrands(AccountId, BrandDefinitions);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.BrandResults> CreateAccountBrandsAsync(string AccountId, DSService.DocuSignWeb.BrandDefinitions BrandDefinitions) {
            return base.Channel.CreateAccountBrandsAsync(AccountId, BrandDefinitions);
        }
        
        public DSService.DocuSignWeb.BrandResults GetAccountBrands(string AccountId) {
            return base.Channel.GetAccountBrands(AccountId);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.BrandResults> GetAccountBrandsAsync(string AccountId) {
            return base.Channel.GetAccountBrandsAsync(AccountId);
        }
        
        public DSService.DocuSignWeb.AuthenticationStatus GetRecipientAuthenticationStatusEx(DSService.DocuSignWeb.GetRecipientAuthenticationStatusExArg Arg) {
            return base.Channel.GetRecipientAuthenticationStatusEx(Arg);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AuthenticationStatus> GetRecipientAuthenticationStatusExAsync(DSService.DocuSignWeb.GetRecipientAuthenticationStatusExArg Arg) {
            return base.Channel.GetRecipientAuthenticationStatusExAsync(Arg);
        }
        
        public DSService.DocuSignWeb.VoidEnvelopeStatus VoidEnvelope(string EnvelopeID, string Reason) {
            return base.Channel.VoidEnvelope(EnvelopeID, Reason);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.VoidEnvelopeStatus> VoidEnvelopeAsync(string EnvelopeID, string Reason) {
            return base.Channel.VoidEnvelopeAsync(EnvelopeID, Reason);
        }
        
        public bool MoveEnvelopes(DSService.DocuSignWeb.MoveEnvelopesArg Arg) {
            return base.Channel.MoveEnvelopes(Arg);
        }
        
        public System.Threading.Tasks.Task<bool> MoveEnvelopesAsync(DSService.DocuSignWeb.MoveEnvelopesArg Arg) {
            return base.Channel.MoveEnvelopesAsync(Arg);
        }
        
        public bool DeleteEnvelopes(DSService.DocuSignWeb.DeleteEnvelopesArg Arg) {
            return base.Channel.DeleteEnvelopes(Arg);
        }
        
        public System.Threading.Tasks.Task<bool> DeleteEnvelopesAsync(DSService.DocuSignWeb.DeleteEnvelopesArg Arg) {
            return base.Channel.DeleteEnvelopesAsync(Arg);
        }
        
        public DSService.DocuSignWeb.CaptiveRecipientResults DeleteCaptiveRecipientsSignatures(string AccountId, DSService.DocuSignWeb.DeleteCaptiveRecipientsSignaturesArg Arg) {
            return base.Channel.DeleteCaptiveRecipientsSignatures(AccountId, Arg);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.CaptiveRecipientResults> DeleteCaptiveRecipientsSignaturesAsync(string AccountId, DSService.DocuSignWeb.DeleteCaptiveRecipientsSignaturesArg Arg) {
            return base.Channel.DeleteCaptiveRecipientsSignaturesAsync(AccountId, Arg);
        }
        
        public string RequestRecipientToken(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DSService.DocuSignWeb.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientToken(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public System.Threading.Tasks.Task<string> RequestRecipientTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DSService.DocuSignWeb.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientTokenAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public string RequestRecipientFaxToken(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DSService.DocuSignWeb.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientFaxToken(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public System.Threading.Tasks.Task<string> RequestRecipientFaxTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, DSService.DocuSignWeb.RequestRecipientTokenClientURLs ClientURLs) {
            return base.Channel.RequestRecipientFaxTokenAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs);
        }
        
        public DSService.DocuSignWeb.EnvelopePDF RequestRecipientFaxPDF(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion) {
            return base.Channel.RequestRecipientFaxPDF(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopePDF> RequestRecipientFaxPDFAsync(string EnvelopeID, string ClientUserID, string Username, string Email, DSService.DocuSignWeb.RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion) {
            return base.Channel.RequestRecipientFaxPDFAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion);
        }
        
        public DSService.DocuSignWeb.TransferEnvelopeStatus TransferEnvelope(string EnvelopeID, string AccountID, string UserID) {
            return base.Channel.TransferEnvelope(EnvelopeID, AccountID, UserID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.TransferEnvelopeStatus> TransferEnvelopeAsync(string EnvelopeID, string AccountID, string UserID) {
            return base.Channel.TransferEnvelopeAsync(EnvelopeID, AccountID, UserID);
        }
        
        public DSService.DocuSignWeb.AccountMembershipFeaturesList GetAccountMembershipFeaturesList(string AccountId) {
            return base.Channel.GetAccountMembershipFeaturesList(AccountId);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AccountMembershipFeaturesList> GetAccountMembershipFeaturesListAsync(string AccountId) {
            return base.Channel.GetAccountMembershipFeaturesListAsync(AccountId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSService.DocuSignWeb.GetAccountSettingsListResponse DSService.DocuSignWeb.APIServiceSoap.GetAccountSettingsList(DSService.DocuSignWeb.GetAccountSettingsListRequest request) {
            return base.Channel.GetAccountSettingsList(request);
        }
        
        public DSService.DocuSignWeb.AccountSetting[] GetAccountSettingsList(string AccountId) {
            DSService.DocuSignWeb.GetAccountSettingsListRequest inValue = new DSService.DocuSignWeb.GetAccountSettingsListRequest();
            inValue.AccountId = AccountId;
            DSService.DocuSignWeb.GetAccountSettingsListResponse retVal = ((DSService.DocuSignWeb.APIServiceSoap)(this)).GetAccountSettingsList(inValue);
            return retVal.GetAccountSettingsListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DSService.DocuSignWeb.GetAccountSettingsListResponse> DSService.DocuSignWeb.APIServiceSoap.GetAccountSettingsListAsync(DSService.DocuSignWeb.GetAccountSettingsListRequest request) {
            return base.Channel.GetAccountSettingsListAsync(request);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.GetAccountSettingsListResponse> GetAccountSettingsListAsync(string AccountId) {
            DSService.DocuSignWeb.GetAccountSettingsListRequest inValue = new DSService.DocuSignWeb.GetAccountSettingsListRequest();
            inValue.AccountId = AccountId;
            return ((DSService.DocuSignWeb.APIServiceSoap)(this)).GetAccountSettingsListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportResponse DSService.DocuSignWeb.APIServiceSoap.AcknowledgeAuthoritativeCopyExport(DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest request) {
            return base.Channel.AcknowledgeAuthoritativeCopyExport(request);
        }
        
        public DSService.DocuSignWeb.AuthoritativeCopyExportStatus AcknowledgeAuthoritativeCopyExport(string EnvelopeId, string TransactionId, byte[] checkSumHash) {
            DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest inValue = new DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest();
            inValue.EnvelopeId = EnvelopeId;
            inValue.TransactionId = TransactionId;
            inValue.checkSumHash = checkSumHash;
            DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportResponse retVal = ((DSService.DocuSignWeb.APIServiceSoap)(this)).AcknowledgeAuthoritativeCopyExport(inValue);
            return retVal.AcknowledgeAuthoritativeCopyExportResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportResponse> DSService.DocuSignWeb.APIServiceSoap.AcknowledgeAuthoritativeCopyExportAsync(DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest request) {
            return base.Channel.AcknowledgeAuthoritativeCopyExportAsync(request);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportResponse> AcknowledgeAuthoritativeCopyExportAsync(string EnvelopeId, string TransactionId, byte[] checkSumHash) {
            DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest inValue = new DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest();
            inValue.EnvelopeId = EnvelopeId;
            inValue.TransactionId = TransactionId;
            inValue.checkSumHash = checkSumHash;
            return ((DSService.DocuSignWeb.APIServiceSoap)(this)).AcknowledgeAuthoritativeCopyExportAsync(inValue);
        }
        
        public DSService.DocuSignWeb.AuthoritativeCopyExportDocuments ExportAuthoritativeCopy(string EnvelopeId) {
            return base.Channel.ExportAuthoritativeCopy(EnvelopeId);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AuthoritativeCopyExportDocuments> ExportAuthoritativeCopyAsync(string EnvelopeId) {
            return base.Channel.ExportAuthoritativeCopyAsync(EnvelopeId);
        }
        
        public System.Xml.XmlNode EnvelopeAuditEvents(string EnvelopeId) {
            return base.Channel.EnvelopeAuditEvents(EnvelopeId);
        }
        
        public System.Threading.Tasks.Task<System.Xml.XmlNode> EnvelopeAuditEventsAsync(string EnvelopeId) {
            return base.Channel.EnvelopeAuditEventsAsync(EnvelopeId);
        }
        
        public string RequestEnvelopeHistoryToken(DSService.DocuSignWeb.RequestEnvelopeHistoryTokenArg Arg) {
            return base.Channel.RequestEnvelopeHistoryToken(Arg);
        }
        
        public System.Threading.Tasks.Task<string> RequestEnvelopeHistoryTokenAsync(DSService.DocuSignWeb.RequestEnvelopeHistoryTokenArg Arg) {
            return base.Channel.RequestEnvelopeHistoryTokenAsync(Arg);
        }
        
        public bool Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<bool> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus CreateEnvelopeFromTemplates(DSService.DocuSignWeb.TemplateReference[] TemplateReferences, DSService.DocuSignWeb.Recipient[] Recipients, DSService.DocuSignWeb.EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplates(TemplateReferences, Recipients, EnvelopeInformation, ActivateEnvelope);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> CreateEnvelopeFromTemplatesAsync(DSService.DocuSignWeb.TemplateReference[] TemplateReferences, DSService.DocuSignWeb.Recipient[] Recipients, DSService.DocuSignWeb.EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplatesAsync(TemplateReferences, Recipients, EnvelopeInformation, ActivateEnvelope);
        }
        
        public DSService.DocuSignWeb.EnvelopeStatus CreateEnvelopeFromTemplatesAndForms(DSService.DocuSignWeb.EnvelopeInformation EnvelopeInformation, DSService.DocuSignWeb.CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplatesAndForms(EnvelopeInformation, CompositeTemplates, ActivateEnvelope);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeStatus> CreateEnvelopeFromTemplatesAndFormsAsync(DSService.DocuSignWeb.EnvelopeInformation EnvelopeInformation, DSService.DocuSignWeb.CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope) {
            return base.Channel.CreateEnvelopeFromTemplatesAndFormsAsync(EnvelopeInformation, CompositeTemplates, ActivateEnvelope);
        }
        
        public DSService.DocuSignWeb.DocuSignEnvelopeInformation GetStatusInDocuSignConnectFormat(string EnvelopeID) {
            return base.Channel.GetStatusInDocuSignConnectFormat(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.DocuSignEnvelopeInformation> GetStatusInDocuSignConnectFormatAsync(string EnvelopeID) {
            return base.Channel.GetStatusInDocuSignConnectFormatAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.PurgeDocumentStatus PurgeDocuments(string EnvelopeID) {
            return base.Channel.PurgeDocuments(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.PurgeDocumentStatus> PurgeDocumentsAsync(string EnvelopeID) {
            return base.Channel.PurgeDocumentsAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.PurgeDocumentStatus PurgeDocumentsAndMetaData(string EnvelopeID) {
            return base.Channel.PurgeDocumentsAndMetaData(EnvelopeID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.PurgeDocumentStatus> PurgeDocumentsAndMetaDataAsync(string EnvelopeID) {
            return base.Channel.PurgeDocumentsAndMetaDataAsync(EnvelopeID);
        }
        
        public DSService.DocuSignWeb.SaveTemplateResult SaveTemplate(DSService.DocuSignWeb.EnvelopeTemplate EnvelopeTemplate) {
            return base.Channel.SaveTemplate(EnvelopeTemplate);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.SaveTemplateResult> SaveTemplateAsync(DSService.DocuSignWeb.EnvelopeTemplate EnvelopeTemplate) {
            return base.Channel.SaveTemplateAsync(EnvelopeTemplate);
        }
        
        public DSService.DocuSignWeb.SaveTemplateResult UploadTemplate(string TemplateXML, string AccountID, bool Shared) {
            return base.Channel.UploadTemplate(TemplateXML, AccountID, Shared);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.SaveTemplateResult> UploadTemplateAsync(string TemplateXML, string AccountID, bool Shared) {
            return base.Channel.UploadTemplateAsync(TemplateXML, AccountID, Shared);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DSService.DocuSignWeb.RequestTemplatesResponse DSService.DocuSignWeb.APIServiceSoap.RequestTemplates(DSService.DocuSignWeb.RequestTemplatesRequest request) {
            return base.Channel.RequestTemplates(request);
        }
        
        public DSService.DocuSignWeb.EnvelopeTemplateDefinition[] RequestTemplates(string AccountID, bool IncludeAdvancedTemplates) {
            DSService.DocuSignWeb.RequestTemplatesRequest inValue = new DSService.DocuSignWeb.RequestTemplatesRequest();
            inValue.AccountID = AccountID;
            inValue.IncludeAdvancedTemplates = IncludeAdvancedTemplates;
            DSService.DocuSignWeb.RequestTemplatesResponse retVal = ((DSService.DocuSignWeb.APIServiceSoap)(this)).RequestTemplates(inValue);
            return retVal.RequestTemplatesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DSService.DocuSignWeb.RequestTemplatesResponse> DSService.DocuSignWeb.APIServiceSoap.RequestTemplatesAsync(DSService.DocuSignWeb.RequestTemplatesRequest request) {
            return base.Channel.RequestTemplatesAsync(request);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.RequestTemplatesResponse> RequestTemplatesAsync(string AccountID, bool IncludeAdvancedTemplates) {
            DSService.DocuSignWeb.RequestTemplatesRequest inValue = new DSService.DocuSignWeb.RequestTemplatesRequest();
            inValue.AccountID = AccountID;
            inValue.IncludeAdvancedTemplates = IncludeAdvancedTemplates;
            return ((DSService.DocuSignWeb.APIServiceSoap)(this)).RequestTemplatesAsync(inValue);
        }
        
        public DSService.DocuSignWeb.EnvelopeTemplate RequestTemplate(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplate(TemplateID, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeTemplate> RequestTemplateAsync(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateAsync(TemplateID, IncludeDocumentBytes);
        }
        
        public DSService.DocuSignWeb.EnvelopeTemplate[] RequestTemplateList(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateList(TemplateIDs, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeTemplate[]> RequestTemplateListAsync(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateListAsync(TemplateIDs, IncludeDocumentBytes);
        }
        
        public DSService.DocuSignWeb.EnvelopeTemplate RequestTemplateWithDocumentFields(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateWithDocumentFields(TemplateID, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeTemplate> RequestTemplateWithDocumentFieldsAsync(string TemplateID, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateWithDocumentFieldsAsync(TemplateID, IncludeDocumentBytes);
        }
        
        public DSService.DocuSignWeb.EnvelopeTemplate[] RequestTemplateListWithDocumentFields(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateListWithDocumentFields(TemplateIDs, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.EnvelopeTemplate[]> RequestTemplateListWithDocumentFieldsAsync(string[] TemplateIDs, bool IncludeDocumentBytes) {
            return base.Channel.RequestTemplateListWithDocumentFieldsAsync(TemplateIDs, IncludeDocumentBytes);
        }
        
        public string GetAuthenticationToken(string GoToEnvelopeID) {
            return base.Channel.GetAuthenticationToken(GoToEnvelopeID);
        }
        
        public System.Threading.Tasks.Task<string> GetAuthenticationTokenAsync(string GoToEnvelopeID) {
            return base.Channel.GetAuthenticationTokenAsync(GoToEnvelopeID);
        }
        
        public DSService.DocuSignWeb.AddressBookItem[] GetAddressBookItems(string AccountID) {
            return base.Channel.GetAddressBookItems(AccountID);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AddressBookItem[]> GetAddressBookItemsAsync(string AccountID) {
            return base.Channel.GetAddressBookItemsAsync(AccountID);
        }
        
        public DSService.DocuSignWeb.UpdateAddressBookResult UpdateAddressBookItems(DSService.DocuSignWeb.AddressBookItem[] AddressBookItems, bool ReturnAddressBook) {
            return base.Channel.UpdateAddressBookItems(AddressBookItems, ReturnAddressBook);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.UpdateAddressBookResult> UpdateAddressBookItemsAsync(DSService.DocuSignWeb.AddressBookItem[] AddressBookItems, bool ReturnAddressBook) {
            return base.Channel.UpdateAddressBookItemsAsync(AddressBookItems, ReturnAddressBook);
        }
        
        public DSService.DocuSignWeb.UpdateAddressBookResult RemoveAddressBookItems(DSService.DocuSignWeb.AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook) {
            return base.Channel.RemoveAddressBookItems(AddressBookRemoveItems, ReturnAddressBook);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.UpdateAddressBookResult> RemoveAddressBookItemsAsync(DSService.DocuSignWeb.AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook) {
            return base.Channel.RemoveAddressBookItemsAsync(AddressBookRemoveItems, ReturnAddressBook);
        }
        
        public DSService.DocuSignWeb.SynchEnvelopeStatus SynchEnvelope(string TransactionID, string AccountID, bool Block) {
            return base.Channel.SynchEnvelope(TransactionID, AccountID, Block);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.SynchEnvelopeStatus> SynchEnvelopeAsync(string TransactionID, string AccountID, bool Block) {
            return base.Channel.SynchEnvelopeAsync(TransactionID, AccountID, Block);
        }
        
        public string RequestSenderToken(string EnvelopeID, string AccountID, string ReturnURL) {
            return base.Channel.RequestSenderToken(EnvelopeID, AccountID, ReturnURL);
        }
        
        public System.Threading.Tasks.Task<string> RequestSenderTokenAsync(string EnvelopeID, string AccountID, string ReturnURL) {
            return base.Channel.RequestSenderTokenAsync(EnvelopeID, AccountID, ReturnURL);
        }
        
        public string RequestCorrectToken(string EnvelopeID, bool SuppressNavigation, string ReturnURL) {
            return base.Channel.RequestCorrectToken(EnvelopeID, SuppressNavigation, ReturnURL);
        }
        
        public System.Threading.Tasks.Task<string> RequestCorrectTokenAsync(string EnvelopeID, bool SuppressNavigation, string ReturnURL) {
            return base.Channel.RequestCorrectTokenAsync(EnvelopeID, SuppressNavigation, ReturnURL);
        }
        
        public DSService.DocuSignWeb.FolderResults GetFolderItems(DSService.DocuSignWeb.FolderFilter FolderFilter) {
            return base.Channel.GetFolderItems(FolderFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.FolderResults> GetFolderItemsAsync(DSService.DocuSignWeb.FolderFilter FolderFilter) {
            return base.Channel.GetFolderItemsAsync(FolderFilter);
        }
        
        public DSService.DocuSignWeb.AvailableFolders GetFolderList(DSService.DocuSignWeb.FoldersFilter FoldersFilter) {
            return base.Channel.GetFolderList(FoldersFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.AvailableFolders> GetFolderListAsync(DSService.DocuSignWeb.FoldersFilter FoldersFilter) {
            return base.Channel.GetFolderListAsync(FoldersFilter);
        }
        
        public DSService.DocuSignWeb.Envelope RequestEnvelope(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelope(EnvelopeID, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.Envelope> RequestEnvelopeAsync(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelopeAsync(EnvelopeID, IncludeDocumentBytes);
        }
        
        public DSService.DocuSignWeb.Envelope RequestEnvelopeWithDocumentFields(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelopeWithDocumentFields(EnvelopeID, IncludeDocumentBytes);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.Envelope> RequestEnvelopeWithDocumentFieldsAsync(string EnvelopeID, bool IncludeDocumentBytes) {
            return base.Channel.RequestEnvelopeWithDocumentFieldsAsync(EnvelopeID, IncludeDocumentBytes);
        }
        
        public DSService.DocuSignWeb.ConnectFailure[] GetConnectFailures(DSService.DocuSignWeb.ConnectFailuresFilter ConnectFailuresFilter) {
            return base.Channel.GetConnectFailures(ConnectFailuresFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.ConnectFailure[]> GetConnectFailuresAsync(DSService.DocuSignWeb.ConnectFailuresFilter ConnectFailuresFilter) {
            return base.Channel.GetConnectFailuresAsync(ConnectFailuresFilter);
        }
        
        public DSService.DocuSignWeb.PublishConnectFailuresResult[] PublishConnectFailures(DSService.DocuSignWeb.PublishConnectFailuresFilter PublishConnectFailuresFilter) {
            return base.Channel.PublishConnectFailures(PublishConnectFailuresFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.PublishConnectFailuresResult[]> PublishConnectFailuresAsync(DSService.DocuSignWeb.PublishConnectFailuresFilter PublishConnectFailuresFilter) {
            return base.Channel.PublishConnectFailuresAsync(PublishConnectFailuresFilter);
        }
        
        public DSService.DocuSignWeb.GetSharedAccessResult GetSharedAccess(string AccountId, DSService.DocuSignWeb.SharedAccessFilter SharedAccessFilter) {
            return base.Channel.GetSharedAccess(AccountId, SharedAccessFilter);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.GetSharedAccessResult> GetSharedAccessAsync(string AccountId, DSService.DocuSignWeb.SharedAccessFilter SharedAccessFilter) {
            return base.Channel.GetSharedAccessAsync(AccountId, SharedAccessFilter);
        }
        
        public DSService.DocuSignWeb.SetSharedAccessResult SetSharedAccess(DSService.DocuSignWeb.SetSharedAccessRequest SetSharedAccessRequest) {
            return base.Channel.SetSharedAccess(SetSharedAccessRequest);
        }
        
        public System.Threading.Tasks.Task<DSService.DocuSignWeb.SetSharedAccessResult> SetSharedAccessAsync(DSService.DocuSignWeb.SetSharedAccessRequest SetSharedAccessRequest) {
            return base.Channel.SetSharedAccessAsync(SetSharedAccessRequest);
        }
    }
}
#pragma warning restore 1591
