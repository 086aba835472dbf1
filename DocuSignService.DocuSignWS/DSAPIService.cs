namespace DocuSignService.DocuSignWS {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DSAPIServiceSoap", Namespace="http://www.docusign.net/API/3.0")]
    public class DSAPIService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CreateEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateAndSendEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback CorrectAndResendEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFNoWaterMarkOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFWithOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFRecipientsViewOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFsWithOptionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPDFWithCertOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestDocumentPDFsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestDocumentPDFsExOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestDocumentPDFsRecipientsViewOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestCertificateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusExOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusWithDocumentFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusChangesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusesExOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestStatusesWithDocumentFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRecipientEsignListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRecipientListOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateAccountBrandsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAccountBrandsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAccountBrandsOperationCompleted;

        private System.Threading.SendOrPostCallback VoidEnvelopeOperationCompleted;

        private System.Threading.SendOrPostCallback RequestRecipientTokenOperationCompleted;

        private System.Threading.SendOrPostCallback RequestRecipientFaxTokenOperationCompleted;

        private System.Threading.SendOrPostCallback RequestRecipientFaxPDFOperationCompleted;

        private System.Threading.SendOrPostCallback TransferEnvelopeOperationCompleted;

        private System.Threading.SendOrPostCallback GetAccountMembershipFeaturesListOperationCompleted;

        private System.Threading.SendOrPostCallback GetAccountSettingsListOperationCompleted;

        private System.Threading.SendOrPostCallback AcknowledgeAuthoritativeCopyExportOperationCompleted;

        private System.Threading.SendOrPostCallback ExportAuthoritativeCopyOperationCompleted;

        private System.Threading.SendOrPostCallback EnvelopeAuditEventsOperationCompleted;

        private System.Threading.SendOrPostCallback PingOperationCompleted;

        private System.Threading.SendOrPostCallback CreateEnvelopeFromTemplatesOperationCompleted;

        private System.Threading.SendOrPostCallback CreateEnvelopeFromTemplatesAndFormsOperationCompleted;

        private System.Threading.SendOrPostCallback GetStatusInDocuSignConnectFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback PurgeDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback PurgeDocumentsAndMetaDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestTemplatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestTemplateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestTemplateListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestTemplateWithDocumentFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestTemplateListWithDocumentFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAuthenticationTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAddressBookItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateAddressBookItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveAddressBookItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestSenderTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestCorrectTokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFolderItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFolderListOperationCompleted;
        
        private System.Threading.SendOrPostCallback MoveEnvelopesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteEnvelopesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCaptiveRecipientsSignaturesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestEnvelopeOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestEnvelopeWithDocumentFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConnectFailuresOperationCompleted;
        
        private System.Threading.SendOrPostCallback PublishConnectFailuresOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSharedAccessOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSharedAccessOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public DSAPIService() {
            this.Url = global::DocuSignService.Properties.Settings.Default.DocuSignService_DocuSignWS_APIService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event CreateEnvelopeCompletedEventHandler CreateEnvelopeCompleted;
        
        public event CreateAndSendEnvelopeCompletedEventHandler CreateAndSendEnvelopeCompleted;
        
        public event SendEnvelopeCompletedEventHandler SendEnvelopeCompleted;
        
        public event CorrectAndResendEnvelopeCompletedEventHandler CorrectAndResendEnvelopeCompleted;
        
        public event RequestPDFNoWaterMarkCompletedEventHandler RequestPDFNoWaterMarkCompleted;
        
        public event RequestPDFWithOptionsCompletedEventHandler RequestPDFWithOptionsCompleted;
        
        public event RequestPDFRecipientsViewCompletedEventHandler RequestPDFRecipientsViewCompleted;
        
        public event RequestPDFsWithOptionsCompletedEventHandler RequestPDFsWithOptionsCompleted;
        
        public event RequestPDFCompletedEventHandler RequestPDFCompleted;
        
        public event RequestPDFWithCertCompletedEventHandler RequestPDFWithCertCompleted;
        
        public event RequestDocumentPDFsCompletedEventHandler RequestDocumentPDFsCompleted;
        
        public event RequestDocumentPDFsExCompletedEventHandler RequestDocumentPDFsExCompleted;
        
        public event RequestDocumentPDFsRecipientsViewCompletedEventHandler RequestDocumentPDFsRecipientsViewCompleted;
        
        public event RequestCertificateCompletedEventHandler RequestCertificateCompleted;
        
        public event RequestStatusExCompletedEventHandler RequestStatusExCompleted;
        
        public event RequestStatusWithDocumentFieldsCompletedEventHandler RequestStatusWithDocumentFieldsCompleted;
        
        public event RequestStatusCodesCompletedEventHandler RequestStatusCodesCompleted;
        
        public event RequestStatusCompletedEventHandler RequestStatusCompleted;
        
        public event RequestStatusChangesCompletedEventHandler RequestStatusChangesCompleted;
        
        public event RequestStatusesExCompletedEventHandler RequestStatusesExCompleted;
        
        public event RequestStatusesCompletedEventHandler RequestStatusesCompleted;
        
        public event RequestStatusesWithDocumentFieldsCompletedEventHandler RequestStatusesWithDocumentFieldsCompleted;
        
        public event GetRecipientEsignListCompletedEventHandler GetRecipientEsignListCompleted;
        
        public event GetRecipientListCompletedEventHandler GetRecipientListCompleted;
        
        public event CreateAccountBrandsCompletedEventHandler CreateAccountBrandsCompleted;
        
        public event DeleteAccountBrandsCompletedEventHandler DeleteAccountBrandsCompleted;
        
        public event GetAccountBrandsCompletedEventHandler GetAccountBrandsCompleted;

        public event VoidEnvelopeCompletedEventHandler VoidEnvelopeCompleted;

        public event RequestRecipientTokenCompletedEventHandler RequestRecipientTokenCompleted;

        public event RequestRecipientFaxTokenCompletedEventHandler RequestRecipientFaxTokenCompleted;

        public event RequestRecipientFaxPDFCompletedEventHandler RequestRecipientFaxPDFCompleted;

        public event TransferEnvelopeCompletedEventHandler TransferEnvelopeCompleted;

        public event GetAccountMembershipFeaturesListCompletedEventHandler GetAccountMembershipFeaturesListCompleted;

        public event GetAccountSettingsListCompletedEventHandler GetAccountSettingsListCompleted;

        public event AcknowledgeAuthoritativeCopyExportCompletedEventHandler AcknowledgeAuthoritativeCopyExportCompleted;

        public event ExportAuthoritativeCopyCompletedEventHandler ExportAuthoritativeCopyCompleted;

        public event EnvelopeAuditEventsCompletedEventHandler EnvelopeAuditEventsCompleted;

        public event PingCompletedEventHandler PingCompleted;

        public event CreateEnvelopeFromTemplatesCompletedEventHandler CreateEnvelopeFromTemplatesCompleted;

        public event CreateEnvelopeFromTemplatesAndFormsCompletedEventHandler CreateEnvelopeFromTemplatesAndFormsCompleted;

        public event GetStatusInDocuSignConnectFormatCompletedEventHandler GetStatusInDocuSignConnectFormatCompleted;
        
        public event PurgeDocumentsCompletedEventHandler PurgeDocumentsCompleted;
        
        public event PurgeDocumentsAndMetaDataCompletedEventHandler PurgeDocumentsAndMetaDataCompleted;
        
        public event SaveTemplateCompletedEventHandler SaveTemplateCompleted;
        
        public event UploadTemplateCompletedEventHandler UploadTemplateCompleted;
        
        public event RequestTemplatesCompletedEventHandler RequestTemplatesCompleted;
        
        public event RequestTemplateCompletedEventHandler RequestTemplateCompleted;
        
        public event RequestTemplateListCompletedEventHandler RequestTemplateListCompleted;
        
        public event RequestTemplateWithDocumentFieldsCompletedEventHandler RequestTemplateWithDocumentFieldsCompleted;
        
        public event RequestTemplateListWithDocumentFieldsCompletedEventHandler RequestTemplateListWithDocumentFieldsCompleted;
        
        public event GetAuthenticationTokenCompletedEventHandler GetAuthenticationTokenCompleted;
        
        public event GetAddressBookItemsCompletedEventHandler GetAddressBookItemsCompleted;
        
        public event UpdateAddressBookItemsCompletedEventHandler UpdateAddressBookItemsCompleted;
        
        public event RemoveAddressBookItemsCompletedEventHandler RemoveAddressBookItemsCompleted;
        
        public event SynchEnvelopeCompletedEventHandler SynchEnvelopeCompleted;
        
        public event RequestSenderTokenCompletedEventHandler RequestSenderTokenCompleted;
        
        public event RequestCorrectTokenCompletedEventHandler RequestCorrectTokenCompleted;
        
        public event GetFolderItemsCompletedEventHandler GetFolderItemsCompleted;
        
        public event GetFolderListCompletedEventHandler GetFolderListCompleted;
        
        public event MoveEnvelopesCompletedEventHandler MoveEnvelopesCompleted;
        
        public event DeleteEnvelopesCompletedEventHandler DeleteEnvelopesCompleted;
        
        public event DeleteCaptiveRecipientsSignaturesCompletedEventHandler DeleteCaptiveRecipientsSignaturesCompleted;
        
        public event RequestEnvelopeCompletedEventHandler RequestEnvelopeCompleted;
        
        public event RequestEnvelopeWithDocumentFieldsCompletedEventHandler RequestEnvelopeWithDocumentFieldsCompleted;
        
        public event GetConnectFailuresCompletedEventHandler GetConnectFailuresCompleted;
        
        public event PublishConnectFailuresCompletedEventHandler PublishConnectFailuresCompleted;
        
        public event GetSharedAccessCompletedEventHandler GetSharedAccessCompleted;
        
        public event SetSharedAccessCompletedEventHandler SetSharedAccessCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CreateEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus CreateEnvelope(Envelope Envelope) {
            object[] results = this.Invoke("CreateEnvelope", new object[] {
                        Envelope});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void CreateEnvelopeAsync(Envelope Envelope) {
            this.CreateEnvelopeAsync(Envelope, null);
        }
        
        public void CreateEnvelopeAsync(Envelope Envelope, object userState) {
            if ((this.CreateEnvelopeOperationCompleted == null)) {
                this.CreateEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateEnvelopeOperationCompleted);
            }
            this.InvokeAsync("CreateEnvelope", new object[] {
                        Envelope}, this.CreateEnvelopeOperationCompleted, userState);
        }
        
        private void OnCreateEnvelopeOperationCompleted(object arg) {
            if ((this.CreateEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateEnvelopeCompleted(this, new CreateEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CreateAndSendEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus CreateAndSendEnvelope(Envelope Envelope) {
            object[] results = this.Invoke("CreateAndSendEnvelope", new object[] {
                        Envelope});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void CreateAndSendEnvelopeAsync(Envelope Envelope) {
            this.CreateAndSendEnvelopeAsync(Envelope, null);
        }
        
        public void CreateAndSendEnvelopeAsync(Envelope Envelope, object userState) {
            if ((this.CreateAndSendEnvelopeOperationCompleted == null)) {
                this.CreateAndSendEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAndSendEnvelopeOperationCompleted);
            }
            this.InvokeAsync("CreateAndSendEnvelope", new object[] {
                        Envelope}, this.CreateAndSendEnvelopeOperationCompleted, userState);
        }
        
        private void OnCreateAndSendEnvelopeOperationCompleted(object arg) {
            if ((this.CreateAndSendEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAndSendEnvelopeCompleted(this, new CreateAndSendEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/SendEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus SendEnvelope(string EnvelopeId, string AccountId) {
            object[] results = this.Invoke("SendEnvelope", new object[] {
                        EnvelopeId,
                        AccountId});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void SendEnvelopeAsync(string EnvelopeId, string AccountId) {
            this.SendEnvelopeAsync(EnvelopeId, AccountId, null);
        }
        
        public void SendEnvelopeAsync(string EnvelopeId, string AccountId, object userState) {
            if ((this.SendEnvelopeOperationCompleted == null)) {
                this.SendEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendEnvelopeOperationCompleted);
            }
            this.InvokeAsync("SendEnvelope", new object[] {
                        EnvelopeId,
                        AccountId}, this.SendEnvelopeOperationCompleted, userState);
        }
        
        private void OnSendEnvelopeOperationCompleted(object arg) {
            if ((this.SendEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendEnvelopeCompleted(this, new SendEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CorrectAndResendEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CorrectionStatus CorrectAndResendEnvelope(Correction Correction) {
            object[] results = this.Invoke("CorrectAndResendEnvelope", new object[] {
                        Correction});
            return ((CorrectionStatus)(results[0]));
        }
        
        public void CorrectAndResendEnvelopeAsync(Correction Correction) {
            this.CorrectAndResendEnvelopeAsync(Correction, null);
        }
        
        public void CorrectAndResendEnvelopeAsync(Correction Correction, object userState) {
            if ((this.CorrectAndResendEnvelopeOperationCompleted == null)) {
                this.CorrectAndResendEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCorrectAndResendEnvelopeOperationCompleted);
            }
            this.InvokeAsync("CorrectAndResendEnvelope", new object[] {
                        Correction}, this.CorrectAndResendEnvelopeOperationCompleted, userState);
        }
        
        private void OnCorrectAndResendEnvelopeOperationCompleted(object arg) {
            if ((this.CorrectAndResendEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CorrectAndResendEnvelopeCompleted(this, new CorrectAndResendEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDFNoWaterMark", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestPDFNoWaterMark(string EnvelopeID) {
            object[] results = this.Invoke("RequestPDFNoWaterMark", new object[] {
                        EnvelopeID});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestPDFNoWaterMarkAsync(string EnvelopeID) {
            this.RequestPDFNoWaterMarkAsync(EnvelopeID, null);
        }
        
        public void RequestPDFNoWaterMarkAsync(string EnvelopeID, object userState) {
            if ((this.RequestPDFNoWaterMarkOperationCompleted == null)) {
                this.RequestPDFNoWaterMarkOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFNoWaterMarkOperationCompleted);
            }
            this.InvokeAsync("RequestPDFNoWaterMark", new object[] {
                        EnvelopeID}, this.RequestPDFNoWaterMarkOperationCompleted, userState);
        }
        
        private void OnRequestPDFNoWaterMarkOperationCompleted(object arg) {
            if ((this.RequestPDFNoWaterMarkCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFNoWaterMarkCompleted(this, new RequestPDFNoWaterMarkCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDFWithOptions", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestPDFWithOptions(string EnvelopeID, PDFOptions PDFOptions) {
            object[] results = this.Invoke("RequestPDFWithOptions", new object[] {
                        EnvelopeID,
                        PDFOptions});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestPDFWithOptionsAsync(string EnvelopeID, PDFOptions PDFOptions) {
            this.RequestPDFWithOptionsAsync(EnvelopeID, PDFOptions, null);
        }
        
        public void RequestPDFWithOptionsAsync(string EnvelopeID, PDFOptions PDFOptions, object userState) {
            if ((this.RequestPDFWithOptionsOperationCompleted == null)) {
                this.RequestPDFWithOptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFWithOptionsOperationCompleted);
            }
            this.InvokeAsync("RequestPDFWithOptions", new object[] {
                        EnvelopeID,
                        PDFOptions}, this.RequestPDFWithOptionsOperationCompleted, userState);
        }
        
        private void OnRequestPDFWithOptionsOperationCompleted(object arg) {
            if ((this.RequestPDFWithOptionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFWithOptionsCompleted(this, new RequestPDFWithOptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDFRecipientsView", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestPDFRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail, PDFOptions PDFOptions) {
            object[] results = this.Invoke("RequestPDFRecipientsView", new object[] {
                        EnvelopeID,
                        RecipientName,
                        RecipientEmail,
                        PDFOptions});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestPDFRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail, PDFOptions PDFOptions) {
            this.RequestPDFRecipientsViewAsync(EnvelopeID, RecipientName, RecipientEmail, PDFOptions, null);
        }
        
        public void RequestPDFRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail, PDFOptions PDFOptions, object userState) {
            if ((this.RequestPDFRecipientsViewOperationCompleted == null)) {
                this.RequestPDFRecipientsViewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFRecipientsViewOperationCompleted);
            }
            this.InvokeAsync("RequestPDFRecipientsView", new object[] {
                        EnvelopeID,
                        RecipientName,
                        RecipientEmail,
                        PDFOptions}, this.RequestPDFRecipientsViewOperationCompleted, userState);
        }
        
        private void OnRequestPDFRecipientsViewOperationCompleted(object arg) {
            if ((this.RequestPDFRecipientsViewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFRecipientsViewCompleted(this, new RequestPDFRecipientsViewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDFsWithOptions", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentPDFs RequestPDFsWithOptions(string EnvelopeID, PDFsOptions PDFsOptions) {
            object[] results = this.Invoke("RequestPDFsWithOptions", new object[] {
                        EnvelopeID,
                        PDFsOptions});
            return ((DocumentPDFs)(results[0]));
        }
        
        public void RequestPDFsWithOptionsAsync(string EnvelopeID, PDFsOptions PDFsOptions) {
            this.RequestPDFsWithOptionsAsync(EnvelopeID, PDFsOptions, null);
        }
        
        public void RequestPDFsWithOptionsAsync(string EnvelopeID, PDFsOptions PDFsOptions, object userState) {
            if ((this.RequestPDFsWithOptionsOperationCompleted == null)) {
                this.RequestPDFsWithOptionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFsWithOptionsOperationCompleted);
            }
            this.InvokeAsync("RequestPDFsWithOptions", new object[] {
                        EnvelopeID,
                        PDFsOptions}, this.RequestPDFsWithOptionsOperationCompleted, userState);
        }
        
        private void OnRequestPDFsWithOptionsOperationCompleted(object arg) {
            if ((this.RequestPDFsWithOptionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFsWithOptionsCompleted(this, new RequestPDFsWithOptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDF", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestPDF(string EnvelopeID) {
            object[] results = this.Invoke("RequestPDF", new object[] {
                        EnvelopeID});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestPDFAsync(string EnvelopeID) {
            this.RequestPDFAsync(EnvelopeID, null);
        }
        
        public void RequestPDFAsync(string EnvelopeID, object userState) {
            if ((this.RequestPDFOperationCompleted == null)) {
                this.RequestPDFOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFOperationCompleted);
            }
            this.InvokeAsync("RequestPDF", new object[] {
                        EnvelopeID}, this.RequestPDFOperationCompleted, userState);
        }
        
        private void OnRequestPDFOperationCompleted(object arg) {
            if ((this.RequestPDFCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFCompleted(this, new RequestPDFCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestPDFWithCert", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestPDFWithCert(string EnvelopeID, bool AddWaterMark) {
            object[] results = this.Invoke("RequestPDFWithCert", new object[] {
                        EnvelopeID,
                        AddWaterMark});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestPDFWithCertAsync(string EnvelopeID, bool AddWaterMark) {
            this.RequestPDFWithCertAsync(EnvelopeID, AddWaterMark, null);
        }
        
        public void RequestPDFWithCertAsync(string EnvelopeID, bool AddWaterMark, object userState) {
            if ((this.RequestPDFWithCertOperationCompleted == null)) {
                this.RequestPDFWithCertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPDFWithCertOperationCompleted);
            }
            this.InvokeAsync("RequestPDFWithCert", new object[] {
                        EnvelopeID,
                        AddWaterMark}, this.RequestPDFWithCertOperationCompleted, userState);
        }
        
        private void OnRequestPDFWithCertOperationCompleted(object arg) {
            if ((this.RequestPDFWithCertCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPDFWithCertCompleted(this, new RequestPDFWithCertCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestDocumentPDFs", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentPDFs RequestDocumentPDFs(string EnvelopeID) {
            object[] results = this.Invoke("RequestDocumentPDFs", new object[] {
                        EnvelopeID});
            return ((DocumentPDFs)(results[0]));
        }
        
        public void RequestDocumentPDFsAsync(string EnvelopeID) {
            this.RequestDocumentPDFsAsync(EnvelopeID, null);
        }
        
        public void RequestDocumentPDFsAsync(string EnvelopeID, object userState) {
            if ((this.RequestDocumentPDFsOperationCompleted == null)) {
                this.RequestDocumentPDFsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestDocumentPDFsOperationCompleted);
            }
            this.InvokeAsync("RequestDocumentPDFs", new object[] {
                        EnvelopeID}, this.RequestDocumentPDFsOperationCompleted, userState);
        }
        
        private void OnRequestDocumentPDFsOperationCompleted(object arg) {
            if ((this.RequestDocumentPDFsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestDocumentPDFsCompleted(this, new RequestDocumentPDFsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestDocumentPDFsEx", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentPDFs RequestDocumentPDFsEx(string EnvelopeID) {
            object[] results = this.Invoke("RequestDocumentPDFsEx", new object[] {
                        EnvelopeID});
            return ((DocumentPDFs)(results[0]));
        }
        
        public void RequestDocumentPDFsExAsync(string EnvelopeID) {
            this.RequestDocumentPDFsExAsync(EnvelopeID, null);
        }
        
        public void RequestDocumentPDFsExAsync(string EnvelopeID, object userState) {
            if ((this.RequestDocumentPDFsExOperationCompleted == null)) {
                this.RequestDocumentPDFsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestDocumentPDFsExOperationCompleted);
            }
            this.InvokeAsync("RequestDocumentPDFsEx", new object[] {
                        EnvelopeID}, this.RequestDocumentPDFsExOperationCompleted, userState);
        }
        
        private void OnRequestDocumentPDFsExOperationCompleted(object arg) {
            if ((this.RequestDocumentPDFsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestDocumentPDFsExCompleted(this, new RequestDocumentPDFsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestDocumentPDFsRecipientsView", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentPDFs RequestDocumentPDFsRecipientsView(string EnvelopeID, string RecipientName, string RecipientEmail) {
            object[] results = this.Invoke("RequestDocumentPDFsRecipientsView", new object[] {
                        EnvelopeID,
                        RecipientName,
                        RecipientEmail});
            return ((DocumentPDFs)(results[0]));
        }
        
        public void RequestDocumentPDFsRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail) {
            this.RequestDocumentPDFsRecipientsViewAsync(EnvelopeID, RecipientName, RecipientEmail, null);
        }
        
        public void RequestDocumentPDFsRecipientsViewAsync(string EnvelopeID, string RecipientName, string RecipientEmail, object userState) {
            if ((this.RequestDocumentPDFsRecipientsViewOperationCompleted == null)) {
                this.RequestDocumentPDFsRecipientsViewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestDocumentPDFsRecipientsViewOperationCompleted);
            }
            this.InvokeAsync("RequestDocumentPDFsRecipientsView", new object[] {
                        EnvelopeID,
                        RecipientName,
                        RecipientEmail}, this.RequestDocumentPDFsRecipientsViewOperationCompleted, userState);
        }
        
        private void OnRequestDocumentPDFsRecipientsViewOperationCompleted(object arg) {
            if ((this.RequestDocumentPDFsRecipientsViewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestDocumentPDFsRecipientsViewCompleted(this, new RequestDocumentPDFsRecipientsViewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestCertificate", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentPDFs RequestCertificate(string EnvelopeID) {
            object[] results = this.Invoke("RequestCertificate", new object[] {
                        EnvelopeID});
            return ((DocumentPDFs)(results[0]));
        }
        
        public void RequestCertificateAsync(string EnvelopeID) {
            this.RequestCertificateAsync(EnvelopeID, null);
        }
        
        public void RequestCertificateAsync(string EnvelopeID, object userState) {
            if ((this.RequestCertificateOperationCompleted == null)) {
                this.RequestCertificateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestCertificateOperationCompleted);
            }
            this.InvokeAsync("RequestCertificate", new object[] {
                        EnvelopeID}, this.RequestCertificateOperationCompleted, userState);
        }
        
        private void OnRequestCertificateOperationCompleted(object arg) {
            if ((this.RequestCertificateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestCertificateCompleted(this, new RequestCertificateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusEx", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus RequestStatusEx(string EnvelopeID) {
            object[] results = this.Invoke("RequestStatusEx", new object[] {
                        EnvelopeID});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void RequestStatusExAsync(string EnvelopeID) {
            this.RequestStatusExAsync(EnvelopeID, null);
        }
        
        public void RequestStatusExAsync(string EnvelopeID, object userState) {
            if ((this.RequestStatusExOperationCompleted == null)) {
                this.RequestStatusExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusExOperationCompleted);
            }
            this.InvokeAsync("RequestStatusEx", new object[] {
                        EnvelopeID}, this.RequestStatusExOperationCompleted, userState);
        }
        
        private void OnRequestStatusExOperationCompleted(object arg) {
            if ((this.RequestStatusExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusExCompleted(this, new RequestStatusExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusWithDocumentFields", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus RequestStatusWithDocumentFields(string EnvelopeID) {
            object[] results = this.Invoke("RequestStatusWithDocumentFields", new object[] {
                        EnvelopeID});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void RequestStatusWithDocumentFieldsAsync(string EnvelopeID) {
            this.RequestStatusWithDocumentFieldsAsync(EnvelopeID, null);
        }
        
        public void RequestStatusWithDocumentFieldsAsync(string EnvelopeID, object userState) {
            if ((this.RequestStatusWithDocumentFieldsOperationCompleted == null)) {
                this.RequestStatusWithDocumentFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusWithDocumentFieldsOperationCompleted);
            }
            this.InvokeAsync("RequestStatusWithDocumentFields", new object[] {
                        EnvelopeID}, this.RequestStatusWithDocumentFieldsOperationCompleted, userState);
        }
        
        private void OnRequestStatusWithDocumentFieldsOperationCompleted(object arg) {
            if ((this.RequestStatusWithDocumentFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusWithDocumentFieldsCompleted(this, new RequestStatusWithDocumentFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusCodes", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FilteredEnvelopeStatusChanges RequestStatusCodes(EnvelopeStatusFilter EnvelopeStatusFilter) {
            object[] results = this.Invoke("RequestStatusCodes", new object[] {
                        EnvelopeStatusFilter});
            return ((FilteredEnvelopeStatusChanges)(results[0]));
        }
        
        public void RequestStatusCodesAsync(EnvelopeStatusFilter EnvelopeStatusFilter) {
            this.RequestStatusCodesAsync(EnvelopeStatusFilter, null);
        }
        
        public void RequestStatusCodesAsync(EnvelopeStatusFilter EnvelopeStatusFilter, object userState) {
            if ((this.RequestStatusCodesOperationCompleted == null)) {
                this.RequestStatusCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusCodesOperationCompleted);
            }
            this.InvokeAsync("RequestStatusCodes", new object[] {
                        EnvelopeStatusFilter}, this.RequestStatusCodesOperationCompleted, userState);
        }
        
        private void OnRequestStatusCodesOperationCompleted(object arg) {
            if ((this.RequestStatusCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusCodesCompleted(this, new RequestStatusCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatus", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus RequestStatus(string EnvelopeID) {
            object[] results = this.Invoke("RequestStatus", new object[] {
                        EnvelopeID});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void RequestStatusAsync(string EnvelopeID) {
            this.RequestStatusAsync(EnvelopeID, null);
        }
        
        public void RequestStatusAsync(string EnvelopeID, object userState) {
            if ((this.RequestStatusOperationCompleted == null)) {
                this.RequestStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusOperationCompleted);
            }
            this.InvokeAsync("RequestStatus", new object[] {
                        EnvelopeID}, this.RequestStatusOperationCompleted, userState);
        }
        
        private void OnRequestStatusOperationCompleted(object arg) {
            if ((this.RequestStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusCompleted(this, new RequestStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusChanges", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FilteredEnvelopeStatusChanges RequestStatusChanges(EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter) {
            object[] results = this.Invoke("RequestStatusChanges", new object[] {
                        EnvelopeStatusChangeFilter});
            return ((FilteredEnvelopeStatusChanges)(results[0]));
        }
        
        public void RequestStatusChangesAsync(EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter) {
            this.RequestStatusChangesAsync(EnvelopeStatusChangeFilter, null);
        }
        
        public void RequestStatusChangesAsync(EnvelopeStatusChangeFilter EnvelopeStatusChangeFilter, object userState) {
            if ((this.RequestStatusChangesOperationCompleted == null)) {
                this.RequestStatusChangesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusChangesOperationCompleted);
            }
            this.InvokeAsync("RequestStatusChanges", new object[] {
                        EnvelopeStatusChangeFilter}, this.RequestStatusChangesOperationCompleted, userState);
        }
        
        private void OnRequestStatusChangesOperationCompleted(object arg) {
            if ((this.RequestStatusChangesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusChangesCompleted(this, new RequestStatusChangesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusesEx", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FilteredEnvelopeStatuses RequestStatusesEx(EnvelopeStatusFilter EnvelopeStatusFilter) {
            object[] results = this.Invoke("RequestStatusesEx", new object[] {
                        EnvelopeStatusFilter});
            return ((FilteredEnvelopeStatuses)(results[0]));
        }
        
        public void RequestStatusesExAsync(EnvelopeStatusFilter EnvelopeStatusFilter) {
            this.RequestStatusesExAsync(EnvelopeStatusFilter, null);
        }
        
        public void RequestStatusesExAsync(EnvelopeStatusFilter EnvelopeStatusFilter, object userState) {
            if ((this.RequestStatusesExOperationCompleted == null)) {
                this.RequestStatusesExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusesExOperationCompleted);
            }
            this.InvokeAsync("RequestStatusesEx", new object[] {
                        EnvelopeStatusFilter}, this.RequestStatusesExOperationCompleted, userState);
        }
        
        private void OnRequestStatusesExOperationCompleted(object arg) {
            if ((this.RequestStatusesExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusesExCompleted(this, new RequestStatusesExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatuses", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FilteredEnvelopeStatuses RequestStatuses(EnvelopeStatusFilter EnvelopeStatusFilter) {
            object[] results = this.Invoke("RequestStatuses", new object[] {
                        EnvelopeStatusFilter});
            return ((FilteredEnvelopeStatuses)(results[0]));
        }
        
        public void RequestStatusesAsync(EnvelopeStatusFilter EnvelopeStatusFilter) {
            this.RequestStatusesAsync(EnvelopeStatusFilter, null);
        }
        
        public void RequestStatusesAsync(EnvelopeStatusFilter EnvelopeStatusFilter, object userState) {
            if ((this.RequestStatusesOperationCompleted == null)) {
                this.RequestStatusesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusesOperationCompleted);
            }
            this.InvokeAsync("RequestStatuses", new object[] {
                        EnvelopeStatusFilter}, this.RequestStatusesOperationCompleted, userState);
        }
        
        private void OnRequestStatusesOperationCompleted(object arg) {
            if ((this.RequestStatusesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusesCompleted(this, new RequestStatusesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestStatusesWithDocumentFields", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FilteredEnvelopeStatuses RequestStatusesWithDocumentFields(EnvelopeStatusFilter EnvelopeStatusFilter) {
            object[] results = this.Invoke("RequestStatusesWithDocumentFields", new object[] {
                        EnvelopeStatusFilter});
            return ((FilteredEnvelopeStatuses)(results[0]));
        }
        
        public void RequestStatusesWithDocumentFieldsAsync(EnvelopeStatusFilter EnvelopeStatusFilter) {
            this.RequestStatusesWithDocumentFieldsAsync(EnvelopeStatusFilter, null);
        }
        
        public void RequestStatusesWithDocumentFieldsAsync(EnvelopeStatusFilter EnvelopeStatusFilter, object userState) {
            if ((this.RequestStatusesWithDocumentFieldsOperationCompleted == null)) {
                this.RequestStatusesWithDocumentFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestStatusesWithDocumentFieldsOperationCompleted);
            }
            this.InvokeAsync("RequestStatusesWithDocumentFields", new object[] {
                        EnvelopeStatusFilter}, this.RequestStatusesWithDocumentFieldsOperationCompleted, userState);
        }
        
        private void OnRequestStatusesWithDocumentFieldsOperationCompleted(object arg) {
            if ((this.RequestStatusesWithDocumentFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestStatusesWithDocumentFieldsCompleted(this, new RequestStatusesWithDocumentFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetRecipientEsignList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RecipientEsignList GetRecipientEsignList(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail) {
            object[] results = this.Invoke("GetRecipientEsignList", new object[] {
                        UserName,
                        SenderEmail,
                        SenderAccountId,
                        RecipientEmail});
            return ((RecipientEsignList)(results[0]));
        }
        
        public void GetRecipientEsignListAsync(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail) {
            this.GetRecipientEsignListAsync(UserName, SenderEmail, SenderAccountId, RecipientEmail, null);
        }
        
        public void GetRecipientEsignListAsync(string UserName, string SenderEmail, string SenderAccountId, string RecipientEmail, object userState) {
            if ((this.GetRecipientEsignListOperationCompleted == null)) {
                this.GetRecipientEsignListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRecipientEsignListOperationCompleted);
            }
            this.InvokeAsync("GetRecipientEsignList", new object[] {
                        UserName,
                        SenderEmail,
                        SenderAccountId,
                        RecipientEmail}, this.GetRecipientEsignListOperationCompleted, userState);
        }
        
        private void OnGetRecipientEsignListOperationCompleted(object arg) {
            if ((this.GetRecipientEsignListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRecipientEsignListCompleted(this, new GetRecipientEsignListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetRecipientList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RecipientList GetRecipientList(string SenderAccountId, string RecipientEmail) {
            object[] results = this.Invoke("GetRecipientList", new object[] {
                        SenderAccountId,
                        RecipientEmail});
            return ((RecipientList)(results[0]));
        }
        
        public void GetRecipientListAsync(string SenderAccountId, string RecipientEmail) {
            this.GetRecipientListAsync(SenderAccountId, RecipientEmail, null);
        }
        
        public void GetRecipientListAsync(string SenderAccountId, string RecipientEmail, object userState) {
            if ((this.GetRecipientListOperationCompleted == null)) {
                this.GetRecipientListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRecipientListOperationCompleted);
            }
            this.InvokeAsync("GetRecipientList", new object[] {
                        SenderAccountId,
                        RecipientEmail}, this.GetRecipientListOperationCompleted, userState);
        }
        
        private void OnGetRecipientListOperationCompleted(object arg) {
            if ((this.GetRecipientListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRecipientListCompleted(this, new GetRecipientListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CreateAccountBrands", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BrandResults CreateAccountBrands(string AccountId, BrandDefinitions BrandDefinitions) {
            object[] results = this.Invoke("CreateAccountBrands", new object[] {
                        AccountId,
                        BrandDefinitions});
            return ((BrandResults)(results[0]));
        }
        
        public void CreateAccountBrandsAsync(string AccountId, BrandDefinitions BrandDefinitions) {
            this.CreateAccountBrandsAsync(AccountId, BrandDefinitions, null);
        }
        
        public void CreateAccountBrandsAsync(string AccountId, BrandDefinitions BrandDefinitions, object userState) {
            if ((this.CreateAccountBrandsOperationCompleted == null)) {
                this.CreateAccountBrandsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAccountBrandsOperationCompleted);
            }
            this.InvokeAsync("CreateAccountBrands", new object[] {
                        AccountId,
                        BrandDefinitions}, this.CreateAccountBrandsOperationCompleted, userState);
        }
        
        private void OnCreateAccountBrandsOperationCompleted(object arg) {
            if ((this.CreateAccountBrandsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAccountBrandsCompleted(this, new CreateAccountBrandsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/DeleteAccountBrands", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BrandResults DeleteAccountBrands(string AccountId, BrandDeleteRequest BrandDeleteRequest) {
            object[] results = this.Invoke("DeleteAccountBrands", new object[] {
                        AccountId,
                        BrandDeleteRequest});
            return ((BrandResults)(results[0]));
        }
        
        public void DeleteAccountBrandsAsync(string AccountId, BrandDeleteRequest BrandDeleteRequest) {
            this.DeleteAccountBrandsAsync(AccountId, BrandDeleteRequest, null);
        }
        
        public void DeleteAccountBrandsAsync(string AccountId, BrandDeleteRequest BrandDeleteRequest, object userState) {
            if ((this.DeleteAccountBrandsOperationCompleted == null)) {
                this.DeleteAccountBrandsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAccountBrandsOperationCompleted);
            }
            this.InvokeAsync("DeleteAccountBrands", new object[] {
                        AccountId,
                        BrandDeleteRequest}, this.DeleteAccountBrandsOperationCompleted, userState);
        }
        
        private void OnDeleteAccountBrandsOperationCompleted(object arg) {
            if ((this.DeleteAccountBrandsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteAccountBrandsCompleted(this, new DeleteAccountBrandsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetAccountBrands", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BrandResults GetAccountBrands(string AccountId) {
            object[] results = this.Invoke("GetAccountBrands", new object[] {
                        AccountId});
            return ((BrandResults)(results[0]));
        }
        
        public void GetAccountBrandsAsync(string AccountId) {
            this.GetAccountBrandsAsync(AccountId, null);
        }
        
        public void GetAccountBrandsAsync(string AccountId, object userState) {
            if ((this.GetAccountBrandsOperationCompleted == null)) {
                this.GetAccountBrandsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountBrandsOperationCompleted);
            }
            this.InvokeAsync("GetAccountBrands", new object[] {
                        AccountId}, this.GetAccountBrandsOperationCompleted, userState);
        }
        
        private void OnGetAccountBrandsOperationCompleted(object arg) {
            if ((this.GetAccountBrandsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountBrandsCompleted(this, new GetAccountBrandsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/VoidEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VoidEnvelopeStatus VoidEnvelope(string EnvelopeID, string Reason) {
            object[] results = this.Invoke("VoidEnvelope", new object[] {
                        EnvelopeID,
                        Reason});
            return ((VoidEnvelopeStatus)(results[0]));
        }

        public void VoidEnvelopeAsync(string EnvelopeID, string Reason) {
            this.VoidEnvelopeAsync(EnvelopeID, Reason, null);
        }

        public void VoidEnvelopeAsync(string EnvelopeID, string Reason, object userState) {
            if ((this.VoidEnvelopeOperationCompleted == null)) {
                this.VoidEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVoidEnvelopeOperationCompleted);
            }
            this.InvokeAsync("VoidEnvelope", new object[] {
                        EnvelopeID,
                        Reason}, this.VoidEnvelopeOperationCompleted, userState);
        }

        private void OnVoidEnvelopeOperationCompleted(object arg) {
            if ((this.VoidEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VoidEnvelopeCompleted(this, new VoidEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestRecipientToken", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestRecipientToken(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs) {
            object[] results = this.Invoke("RequestRecipientToken", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion,
                        ClientURLs});
            return ((string)(results[0]));
        }
        
        public void RequestRecipientTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs) {
            this.RequestRecipientTokenAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs, null);
        }
        
        public void RequestRecipientTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs, object userState) {
            if ((this.RequestRecipientTokenOperationCompleted == null)) {
                this.RequestRecipientTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestRecipientTokenOperationCompleted);
            }
            this.InvokeAsync("RequestRecipientToken", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion,
                        ClientURLs}, this.RequestRecipientTokenOperationCompleted, userState);
        }
        
        private void OnRequestRecipientTokenOperationCompleted(object arg) {
            if ((this.RequestRecipientTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestRecipientTokenCompleted(this, new RequestRecipientTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestRecipientFaxToken", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestRecipientFaxToken(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs) {
            object[] results = this.Invoke("RequestRecipientFaxToken", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion,
                        ClientURLs});
            return ((string)(results[0]));
        }
        
        public void RequestRecipientFaxTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs) {
            this.RequestRecipientFaxTokenAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, ClientURLs, null);
        }
        
        public void RequestRecipientFaxTokenAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, RequestRecipientTokenClientURLs ClientURLs, object userState) {
            if ((this.RequestRecipientFaxTokenOperationCompleted == null)) {
                this.RequestRecipientFaxTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestRecipientFaxTokenOperationCompleted);
            }
            this.InvokeAsync("RequestRecipientFaxToken", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion,
                        ClientURLs}, this.RequestRecipientFaxTokenOperationCompleted, userState);
        }
        
        private void OnRequestRecipientFaxTokenOperationCompleted(object arg) {
            if ((this.RequestRecipientFaxTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestRecipientFaxTokenCompleted(this, new RequestRecipientFaxTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestRecipientFaxPDF", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopePDF RequestRecipientFaxPDF(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion) {
            object[] results = this.Invoke("RequestRecipientFaxPDF", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion});
            return ((EnvelopePDF)(results[0]));
        }
        
        public void RequestRecipientFaxPDFAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion) {
            this.RequestRecipientFaxPDFAsync(EnvelopeID, ClientUserID, Username, Email, AuthenticationAssertion, null);
        }
        
        public void RequestRecipientFaxPDFAsync(string EnvelopeID, string ClientUserID, string Username, string Email, RequestRecipientTokenAuthenticationAssertion AuthenticationAssertion, object userState) {
            if ((this.RequestRecipientFaxPDFOperationCompleted == null)) {
                this.RequestRecipientFaxPDFOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestRecipientFaxPDFOperationCompleted);
            }
            this.InvokeAsync("RequestRecipientFaxPDF", new object[] {
                        EnvelopeID,
                        ClientUserID,
                        Username,
                        Email,
                        AuthenticationAssertion}, this.RequestRecipientFaxPDFOperationCompleted, userState);
        }
        
        private void OnRequestRecipientFaxPDFOperationCompleted(object arg) {
            if ((this.RequestRecipientFaxPDFCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestRecipientFaxPDFCompleted(this, new RequestRecipientFaxPDFCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/TransferEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TransferEnvelopeStatus TransferEnvelope(string EnvelopeID, string AccountID, string UserID) {
            object[] results = this.Invoke("TransferEnvelope", new object[] {
                        EnvelopeID,
                        AccountID,
                        UserID});
            return ((TransferEnvelopeStatus)(results[0]));
        }
        
        public void TransferEnvelopeAsync(string EnvelopeID, string AccountID, string UserID) {
            this.TransferEnvelopeAsync(EnvelopeID, AccountID, UserID, null);
        }
        
        public void TransferEnvelopeAsync(string EnvelopeID, string AccountID, string UserID, object userState) {
            if ((this.TransferEnvelopeOperationCompleted == null)) {
                this.TransferEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransferEnvelopeOperationCompleted);
            }
            this.InvokeAsync("TransferEnvelope", new object[] {
                        EnvelopeID,
                        AccountID,
                        UserID}, this.TransferEnvelopeOperationCompleted, userState);
        }
        
        private void OnTransferEnvelopeOperationCompleted(object arg) {
            if ((this.TransferEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransferEnvelopeCompleted(this, new TransferEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetAccountMembershipFeaturesList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountMembershipFeaturesList GetAccountMembershipFeaturesList(string AccountId) {
            object[] results = this.Invoke("GetAccountMembershipFeaturesList", new object[] {
                        AccountId});
            return ((AccountMembershipFeaturesList)(results[0]));
        }
        
        public void GetAccountMembershipFeaturesListAsync(string AccountId) {
            this.GetAccountMembershipFeaturesListAsync(AccountId, null);
        }
        
        public void GetAccountMembershipFeaturesListAsync(string AccountId, object userState) {
            if ((this.GetAccountMembershipFeaturesListOperationCompleted == null)) {
                this.GetAccountMembershipFeaturesListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountMembershipFeaturesListOperationCompleted);
            }
            this.InvokeAsync("GetAccountMembershipFeaturesList", new object[] {
                        AccountId}, this.GetAccountMembershipFeaturesListOperationCompleted, userState);
        }
        
        private void OnGetAccountMembershipFeaturesListOperationCompleted(object arg) {
            if ((this.GetAccountMembershipFeaturesListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountMembershipFeaturesListCompleted(this, new GetAccountMembershipFeaturesListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetAccountSettingsList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public AccountSetting[] GetAccountSettingsList(string AccountId) {
            object[] results = this.Invoke("GetAccountSettingsList", new object[] {
                        AccountId});
            return ((AccountSetting[])(results[0]));
        }
        
        public void GetAccountSettingsListAsync(string AccountId) {
            this.GetAccountSettingsListAsync(AccountId, null);
        }
        
        public void GetAccountSettingsListAsync(string AccountId, object userState) {
            if ((this.GetAccountSettingsListOperationCompleted == null)) {
                this.GetAccountSettingsListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountSettingsListOperationCompleted);
            }
            this.InvokeAsync("GetAccountSettingsList", new object[] {
                        AccountId}, this.GetAccountSettingsListOperationCompleted, userState);
        }
        
        private void OnGetAccountSettingsListOperationCompleted(object arg) {
            if ((this.GetAccountSettingsListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAccountSettingsListCompleted(this, new GetAccountSettingsListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/AcknowledgeAuthoritativeCopyExport", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthoritativeCopyExportStatus AcknowledgeAuthoritativeCopyExport(string EnvelopeId, string TransactionId, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] checkSumHash) {
            object[] results = this.Invoke("AcknowledgeAuthoritativeCopyExport", new object[] {
                        EnvelopeId,
                        TransactionId,
                        checkSumHash});
            return ((AuthoritativeCopyExportStatus)(results[0]));
        }
        
        public void AcknowledgeAuthoritativeCopyExportAsync(string EnvelopeId, string TransactionId, byte[] checkSumHash) {
            this.AcknowledgeAuthoritativeCopyExportAsync(EnvelopeId, TransactionId, checkSumHash, null);
        }
        
        public void AcknowledgeAuthoritativeCopyExportAsync(string EnvelopeId, string TransactionId, byte[] checkSumHash, object userState) {
            if ((this.AcknowledgeAuthoritativeCopyExportOperationCompleted == null)) {
                this.AcknowledgeAuthoritativeCopyExportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcknowledgeAuthoritativeCopyExportOperationCompleted);
            }
            this.InvokeAsync("AcknowledgeAuthoritativeCopyExport", new object[] {
                        EnvelopeId,
                        TransactionId,
                        checkSumHash}, this.AcknowledgeAuthoritativeCopyExportOperationCompleted, userState);
        }
        
        private void OnAcknowledgeAuthoritativeCopyExportOperationCompleted(object arg) {
            if ((this.AcknowledgeAuthoritativeCopyExportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcknowledgeAuthoritativeCopyExportCompleted(this, new AcknowledgeAuthoritativeCopyExportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/ExportAuthoritativeCopy", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthoritativeCopyExportDocuments ExportAuthoritativeCopy(string EnvelopeId) {
            object[] results = this.Invoke("ExportAuthoritativeCopy", new object[] {
                        EnvelopeId});
            return ((AuthoritativeCopyExportDocuments)(results[0]));
        }
        
        public void ExportAuthoritativeCopyAsync(string EnvelopeId) {
            this.ExportAuthoritativeCopyAsync(EnvelopeId, null);
        }
        
        public void ExportAuthoritativeCopyAsync(string EnvelopeId, object userState) {
            if ((this.ExportAuthoritativeCopyOperationCompleted == null)) {
                this.ExportAuthoritativeCopyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportAuthoritativeCopyOperationCompleted);
            }
            this.InvokeAsync("ExportAuthoritativeCopy", new object[] {
                        EnvelopeId}, this.ExportAuthoritativeCopyOperationCompleted, userState);
        }
        
        private void OnExportAuthoritativeCopyOperationCompleted(object arg) {
            if ((this.ExportAuthoritativeCopyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportAuthoritativeCopyCompleted(this, new ExportAuthoritativeCopyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/EnvelopeAuditEvents", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode EnvelopeAuditEvents(string EnvelopeId) {
            object[] results = this.Invoke("EnvelopeAuditEvents", new object[] {
                        EnvelopeId});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        public void EnvelopeAuditEventsAsync(string EnvelopeId) {
            this.EnvelopeAuditEventsAsync(EnvelopeId, null);
        }
        
        public void EnvelopeAuditEventsAsync(string EnvelopeId, object userState) {
            if ((this.EnvelopeAuditEventsOperationCompleted == null)) {
                this.EnvelopeAuditEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnvelopeAuditEventsOperationCompleted);
            }
            this.InvokeAsync("EnvelopeAuditEvents", new object[] {
                        EnvelopeId}, this.EnvelopeAuditEventsOperationCompleted, userState);
        }
        
        private void OnEnvelopeAuditEventsOperationCompleted(object arg) {
            if ((this.EnvelopeAuditEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnvelopeAuditEventsCompleted(this, new EnvelopeAuditEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/Ping", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Ping() {
            object[] results = this.Invoke("Ping", new object[0]);
            return ((bool)(results[0]));
        }
        
        public void PingAsync() {
            this.PingAsync(null);
        }
        
        public void PingAsync(object userState) {
            if ((this.PingOperationCompleted == null)) {
                this.PingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPingOperationCompleted);
            }
            this.InvokeAsync("Ping", new object[0], this.PingOperationCompleted, userState);
        }
        
        private void OnPingOperationCompleted(object arg) {
            if ((this.PingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PingCompleted(this, new PingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CreateEnvelopeFromTemplates", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus CreateEnvelopeFromTemplates(TemplateReference[] TemplateReferences, Recipient[] Recipients, EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope) {
            object[] results = this.Invoke("CreateEnvelopeFromTemplates", new object[] {
                        TemplateReferences,
                        Recipients,
                        EnvelopeInformation,
                        ActivateEnvelope});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void CreateEnvelopeFromTemplatesAsync(TemplateReference[] TemplateReferences, Recipient[] Recipients, EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope) {
            this.CreateEnvelopeFromTemplatesAsync(TemplateReferences, Recipients, EnvelopeInformation, ActivateEnvelope, null);
        }
        
        public void CreateEnvelopeFromTemplatesAsync(TemplateReference[] TemplateReferences, Recipient[] Recipients, EnvelopeInformation EnvelopeInformation, bool ActivateEnvelope, object userState) {
            if ((this.CreateEnvelopeFromTemplatesOperationCompleted == null)) {
                this.CreateEnvelopeFromTemplatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateEnvelopeFromTemplatesOperationCompleted);
            }
            this.InvokeAsync("CreateEnvelopeFromTemplates", new object[] {
                        TemplateReferences,
                        Recipients,
                        EnvelopeInformation,
                        ActivateEnvelope}, this.CreateEnvelopeFromTemplatesOperationCompleted, userState);
        }
        
        private void OnCreateEnvelopeFromTemplatesOperationCompleted(object arg) {
            if ((this.CreateEnvelopeFromTemplatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateEnvelopeFromTemplatesCompleted(this, new CreateEnvelopeFromTemplatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/CreateEnvelopeFromTemplatesAndForms", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeStatus CreateEnvelopeFromTemplatesAndForms(EnvelopeInformation EnvelopeInformation, CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope) {
            object[] results = this.Invoke("CreateEnvelopeFromTemplatesAndForms", new object[] {
                        EnvelopeInformation,
                        CompositeTemplates,
                        ActivateEnvelope});
            return ((EnvelopeStatus)(results[0]));
        }
        
        public void CreateEnvelopeFromTemplatesAndFormsAsync(EnvelopeInformation EnvelopeInformation, CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope) {
            this.CreateEnvelopeFromTemplatesAndFormsAsync(EnvelopeInformation, CompositeTemplates, ActivateEnvelope, null);
        }
        
        public void CreateEnvelopeFromTemplatesAndFormsAsync(EnvelopeInformation EnvelopeInformation, CompositeTemplate[] CompositeTemplates, bool ActivateEnvelope, object userState) {
            if ((this.CreateEnvelopeFromTemplatesAndFormsOperationCompleted == null)) {
                this.CreateEnvelopeFromTemplatesAndFormsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateEnvelopeFromTemplatesAndFormsOperationCompleted);
            }
            this.InvokeAsync("CreateEnvelopeFromTemplatesAndForms", new object[] {
                        EnvelopeInformation,
                        CompositeTemplates,
                        ActivateEnvelope}, this.CreateEnvelopeFromTemplatesAndFormsOperationCompleted, userState);
        }
        
        private void OnCreateEnvelopeFromTemplatesAndFormsOperationCompleted(object arg) {
            if ((this.CreateEnvelopeFromTemplatesAndFormsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateEnvelopeFromTemplatesAndFormsCompleted(this, new CreateEnvelopeFromTemplatesAndFormsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetStatusInDocuSignConnectFormat", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocuSignEnvelopeInformation GetStatusInDocuSignConnectFormat(string EnvelopeID) {
            object[] results = this.Invoke("GetStatusInDocuSignConnectFormat", new object[] {
                        EnvelopeID});
            return ((DocuSignEnvelopeInformation)(results[0]));
        }
        
        public void GetStatusInDocuSignConnectFormatAsync(string EnvelopeID) {
            this.GetStatusInDocuSignConnectFormatAsync(EnvelopeID, null);
        }
        
        public void GetStatusInDocuSignConnectFormatAsync(string EnvelopeID, object userState) {
            if ((this.GetStatusInDocuSignConnectFormatOperationCompleted == null)) {
                this.GetStatusInDocuSignConnectFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStatusInDocuSignConnectFormatOperationCompleted);
            }
            this.InvokeAsync("GetStatusInDocuSignConnectFormat", new object[] {
                        EnvelopeID}, this.GetStatusInDocuSignConnectFormatOperationCompleted, userState);
        }
        
        private void OnGetStatusInDocuSignConnectFormatOperationCompleted(object arg) {
            if ((this.GetStatusInDocuSignConnectFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStatusInDocuSignConnectFormatCompleted(this, new GetStatusInDocuSignConnectFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/PurgeDocuments", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurgeDocumentStatus PurgeDocuments(string EnvelopeID) {
            object[] results = this.Invoke("PurgeDocuments", new object[] {
                        EnvelopeID});
            return ((PurgeDocumentStatus)(results[0]));
        }
        
        public void PurgeDocumentsAsync(string EnvelopeID) {
            this.PurgeDocumentsAsync(EnvelopeID, null);
        }
        
        public void PurgeDocumentsAsync(string EnvelopeID, object userState) {
            if ((this.PurgeDocumentsOperationCompleted == null)) {
                this.PurgeDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPurgeDocumentsOperationCompleted);
            }
            this.InvokeAsync("PurgeDocuments", new object[] {
                        EnvelopeID}, this.PurgeDocumentsOperationCompleted, userState);
        }
        
        private void OnPurgeDocumentsOperationCompleted(object arg) {
            if ((this.PurgeDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PurgeDocumentsCompleted(this, new PurgeDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/PurgeDocumentsAndMetaData", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PurgeDocumentStatus PurgeDocumentsAndMetaData(string EnvelopeID) {
            object[] results = this.Invoke("PurgeDocumentsAndMetaData", new object[] {
                        EnvelopeID});
            return ((PurgeDocumentStatus)(results[0]));
        }
        
        public void PurgeDocumentsAndMetaDataAsync(string EnvelopeID) {
            this.PurgeDocumentsAndMetaDataAsync(EnvelopeID, null);
        }
        
        public void PurgeDocumentsAndMetaDataAsync(string EnvelopeID, object userState) {
            if ((this.PurgeDocumentsAndMetaDataOperationCompleted == null)) {
                this.PurgeDocumentsAndMetaDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPurgeDocumentsAndMetaDataOperationCompleted);
            }
            this.InvokeAsync("PurgeDocumentsAndMetaData", new object[] {
                        EnvelopeID}, this.PurgeDocumentsAndMetaDataOperationCompleted, userState);
        }
        
        private void OnPurgeDocumentsAndMetaDataOperationCompleted(object arg) {
            if ((this.PurgeDocumentsAndMetaDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PurgeDocumentsAndMetaDataCompleted(this, new PurgeDocumentsAndMetaDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/SaveTemplate", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SaveTemplateResult SaveTemplate(EnvelopeTemplate EnvelopeTemplate) {
            object[] results = this.Invoke("SaveTemplate", new object[] {
                        EnvelopeTemplate});
            return ((SaveTemplateResult)(results[0]));
        }
        
        public void SaveTemplateAsync(EnvelopeTemplate EnvelopeTemplate) {
            this.SaveTemplateAsync(EnvelopeTemplate, null);
        }
        
        public void SaveTemplateAsync(EnvelopeTemplate EnvelopeTemplate, object userState) {
            if ((this.SaveTemplateOperationCompleted == null)) {
                this.SaveTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveTemplateOperationCompleted);
            }
            this.InvokeAsync("SaveTemplate", new object[] {
                        EnvelopeTemplate}, this.SaveTemplateOperationCompleted, userState);
        }
        
        private void OnSaveTemplateOperationCompleted(object arg) {
            if ((this.SaveTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveTemplateCompleted(this, new SaveTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/UploadTemplate", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SaveTemplateResult UploadTemplate(string TemplateXML, string AccountID, bool Shared) {
            object[] results = this.Invoke("UploadTemplate", new object[] {
                        TemplateXML,
                        AccountID,
                        Shared});
            return ((SaveTemplateResult)(results[0]));
        }
        
        public void UploadTemplateAsync(string TemplateXML, string AccountID, bool Shared) {
            this.UploadTemplateAsync(TemplateXML, AccountID, Shared, null);
        }
        
        public void UploadTemplateAsync(string TemplateXML, string AccountID, bool Shared, object userState) {
            if ((this.UploadTemplateOperationCompleted == null)) {
                this.UploadTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadTemplateOperationCompleted);
            }
            this.InvokeAsync("UploadTemplate", new object[] {
                        TemplateXML,
                        AccountID,
                        Shared}, this.UploadTemplateOperationCompleted, userState);
        }
        
        private void OnUploadTemplateOperationCompleted(object arg) {
            if ((this.UploadTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadTemplateCompleted(this, new UploadTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestTemplates", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public EnvelopeTemplateDefinition[] RequestTemplates(string AccountID, bool IncludeAdvancedTemplates) {
            object[] results = this.Invoke("RequestTemplates", new object[] {
                        AccountID,
                        IncludeAdvancedTemplates});
            return ((EnvelopeTemplateDefinition[])(results[0]));
        }
        
        public void RequestTemplatesAsync(string AccountID, bool IncludeAdvancedTemplates) {
            this.RequestTemplatesAsync(AccountID, IncludeAdvancedTemplates, null);
        }
        
        public void RequestTemplatesAsync(string AccountID, bool IncludeAdvancedTemplates, object userState) {
            if ((this.RequestTemplatesOperationCompleted == null)) {
                this.RequestTemplatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTemplatesOperationCompleted);
            }
            this.InvokeAsync("RequestTemplates", new object[] {
                        AccountID,
                        IncludeAdvancedTemplates}, this.RequestTemplatesOperationCompleted, userState);
        }
        
        private void OnRequestTemplatesOperationCompleted(object arg) {
            if ((this.RequestTemplatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestTemplatesCompleted(this, new RequestTemplatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestTemplate", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeTemplate RequestTemplate(string TemplateID, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestTemplate", new object[] {
                        TemplateID,
                        IncludeDocumentBytes});
            return ((EnvelopeTemplate)(results[0]));
        }
        
        public void RequestTemplateAsync(string TemplateID, bool IncludeDocumentBytes) {
            this.RequestTemplateAsync(TemplateID, IncludeDocumentBytes, null);
        }
        
        public void RequestTemplateAsync(string TemplateID, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestTemplateOperationCompleted == null)) {
                this.RequestTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTemplateOperationCompleted);
            }
            this.InvokeAsync("RequestTemplate", new object[] {
                        TemplateID,
                        IncludeDocumentBytes}, this.RequestTemplateOperationCompleted, userState);
        }
        
        private void OnRequestTemplateOperationCompleted(object arg) {
            if ((this.RequestTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestTemplateCompleted(this, new RequestTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestTemplateList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeTemplate[] RequestTemplateList(string[] TemplateIDs, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestTemplateList", new object[] {
                        TemplateIDs,
                        IncludeDocumentBytes});
            return ((EnvelopeTemplate[])(results[0]));
        }
        
        public void RequestTemplateListAsync(string[] TemplateIDs, bool IncludeDocumentBytes) {
            this.RequestTemplateListAsync(TemplateIDs, IncludeDocumentBytes, null);
        }
        
        public void RequestTemplateListAsync(string[] TemplateIDs, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestTemplateListOperationCompleted == null)) {
                this.RequestTemplateListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTemplateListOperationCompleted);
            }
            this.InvokeAsync("RequestTemplateList", new object[] {
                        TemplateIDs,
                        IncludeDocumentBytes}, this.RequestTemplateListOperationCompleted, userState);
        }
        
        private void OnRequestTemplateListOperationCompleted(object arg) {
            if ((this.RequestTemplateListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestTemplateListCompleted(this, new RequestTemplateListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestTemplateWithDocumentFields", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeTemplate RequestTemplateWithDocumentFields(string TemplateID, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestTemplateWithDocumentFields", new object[] {
                        TemplateID,
                        IncludeDocumentBytes});
            return ((EnvelopeTemplate)(results[0]));
        }
        
        public void RequestTemplateWithDocumentFieldsAsync(string TemplateID, bool IncludeDocumentBytes) {
            this.RequestTemplateWithDocumentFieldsAsync(TemplateID, IncludeDocumentBytes, null);
        }
        
        public void RequestTemplateWithDocumentFieldsAsync(string TemplateID, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestTemplateWithDocumentFieldsOperationCompleted == null)) {
                this.RequestTemplateWithDocumentFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTemplateWithDocumentFieldsOperationCompleted);
            }
            this.InvokeAsync("RequestTemplateWithDocumentFields", new object[] {
                        TemplateID,
                        IncludeDocumentBytes}, this.RequestTemplateWithDocumentFieldsOperationCompleted, userState);
        }
        
        private void OnRequestTemplateWithDocumentFieldsOperationCompleted(object arg) {
            if ((this.RequestTemplateWithDocumentFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestTemplateWithDocumentFieldsCompleted(this, new RequestTemplateWithDocumentFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestTemplateListWithDocumentFields", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EnvelopeTemplate[] RequestTemplateListWithDocumentFields(string[] TemplateIDs, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestTemplateListWithDocumentFields", new object[] {
                        TemplateIDs,
                        IncludeDocumentBytes});
            return ((EnvelopeTemplate[])(results[0]));
        }
        
        public void RequestTemplateListWithDocumentFieldsAsync(string[] TemplateIDs, bool IncludeDocumentBytes) {
            this.RequestTemplateListWithDocumentFieldsAsync(TemplateIDs, IncludeDocumentBytes, null);
        }
        
        public void RequestTemplateListWithDocumentFieldsAsync(string[] TemplateIDs, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestTemplateListWithDocumentFieldsOperationCompleted == null)) {
                this.RequestTemplateListWithDocumentFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTemplateListWithDocumentFieldsOperationCompleted);
            }
            this.InvokeAsync("RequestTemplateListWithDocumentFields", new object[] {
                        TemplateIDs,
                        IncludeDocumentBytes}, this.RequestTemplateListWithDocumentFieldsOperationCompleted, userState);
        }
        
        private void OnRequestTemplateListWithDocumentFieldsOperationCompleted(object arg) {
            if ((this.RequestTemplateListWithDocumentFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestTemplateListWithDocumentFieldsCompleted(this, new RequestTemplateListWithDocumentFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetAuthenticationToken", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthenticationToken(string GoToEnvelopeID) {
            object[] results = this.Invoke("GetAuthenticationToken", new object[] {
                        GoToEnvelopeID});
            return ((string)(results[0]));
        }
        
        public void GetAuthenticationTokenAsync(string GoToEnvelopeID) {
            this.GetAuthenticationTokenAsync(GoToEnvelopeID, null);
        }
        
        public void GetAuthenticationTokenAsync(string GoToEnvelopeID, object userState) {
            if ((this.GetAuthenticationTokenOperationCompleted == null)) {
                this.GetAuthenticationTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationTokenOperationCompleted);
            }
            this.InvokeAsync("GetAuthenticationToken", new object[] {
                        GoToEnvelopeID}, this.GetAuthenticationTokenOperationCompleted, userState);
        }
        
        private void OnGetAuthenticationTokenOperationCompleted(object arg) {
            if ((this.GetAuthenticationTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuthenticationTokenCompleted(this, new GetAuthenticationTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetAddressBookItems", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AddressBookItem[] GetAddressBookItems(string AccountID) {
            object[] results = this.Invoke("GetAddressBookItems", new object[] {
                        AccountID});
            return ((AddressBookItem[])(results[0]));
        }
        
        public void GetAddressBookItemsAsync(string AccountID) {
            this.GetAddressBookItemsAsync(AccountID, null);
        }
        
        public void GetAddressBookItemsAsync(string AccountID, object userState) {
            if ((this.GetAddressBookItemsOperationCompleted == null)) {
                this.GetAddressBookItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAddressBookItemsOperationCompleted);
            }
            this.InvokeAsync("GetAddressBookItems", new object[] {
                        AccountID}, this.GetAddressBookItemsOperationCompleted, userState);
        }
        
        private void OnGetAddressBookItemsOperationCompleted(object arg) {
            if ((this.GetAddressBookItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAddressBookItemsCompleted(this, new GetAddressBookItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/UpdateAddressBookItems", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateAddressBookResult UpdateAddressBookItems(AddressBookItem[] AddressBookItems, bool ReturnAddressBook) {
            object[] results = this.Invoke("UpdateAddressBookItems", new object[] {
                        AddressBookItems,
                        ReturnAddressBook});
            return ((UpdateAddressBookResult)(results[0]));
        }
        
        public void UpdateAddressBookItemsAsync(AddressBookItem[] AddressBookItems, bool ReturnAddressBook) {
            this.UpdateAddressBookItemsAsync(AddressBookItems, ReturnAddressBook, null);
        }
        
        public void UpdateAddressBookItemsAsync(AddressBookItem[] AddressBookItems, bool ReturnAddressBook, object userState) {
            if ((this.UpdateAddressBookItemsOperationCompleted == null)) {
                this.UpdateAddressBookItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateAddressBookItemsOperationCompleted);
            }
            this.InvokeAsync("UpdateAddressBookItems", new object[] {
                        AddressBookItems,
                        ReturnAddressBook}, this.UpdateAddressBookItemsOperationCompleted, userState);
        }
        
        private void OnUpdateAddressBookItemsOperationCompleted(object arg) {
            if ((this.UpdateAddressBookItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateAddressBookItemsCompleted(this, new UpdateAddressBookItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RemoveAddressBookItems", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateAddressBookResult RemoveAddressBookItems(AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook) {
            object[] results = this.Invoke("RemoveAddressBookItems", new object[] {
                        AddressBookRemoveItems,
                        ReturnAddressBook});
            return ((UpdateAddressBookResult)(results[0]));
        }
        
        public void RemoveAddressBookItemsAsync(AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook) {
            this.RemoveAddressBookItemsAsync(AddressBookRemoveItems, ReturnAddressBook, null);
        }
        
        public void RemoveAddressBookItemsAsync(AddressBookRemoveItem[] AddressBookRemoveItems, bool ReturnAddressBook, object userState) {
            if ((this.RemoveAddressBookItemsOperationCompleted == null)) {
                this.RemoveAddressBookItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveAddressBookItemsOperationCompleted);
            }
            this.InvokeAsync("RemoveAddressBookItems", new object[] {
                        AddressBookRemoveItems,
                        ReturnAddressBook}, this.RemoveAddressBookItemsOperationCompleted, userState);
        }
        
        private void OnRemoveAddressBookItemsOperationCompleted(object arg) {
            if ((this.RemoveAddressBookItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveAddressBookItemsCompleted(this, new RemoveAddressBookItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/SynchEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SynchEnvelopeStatus SynchEnvelope(string TransactionID, string AccountID, bool Block) {
            object[] results = this.Invoke("SynchEnvelope", new object[] {
                        TransactionID,
                        AccountID,
                        Block});
            return ((SynchEnvelopeStatus)(results[0]));
        }
        
        public void SynchEnvelopeAsync(string TransactionID, string AccountID, bool Block) {
            this.SynchEnvelopeAsync(TransactionID, AccountID, Block, null);
        }
        
        public void SynchEnvelopeAsync(string TransactionID, string AccountID, bool Block, object userState) {
            if ((this.SynchEnvelopeOperationCompleted == null)) {
                this.SynchEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchEnvelopeOperationCompleted);
            }
            this.InvokeAsync("SynchEnvelope", new object[] {
                        TransactionID,
                        AccountID,
                        Block}, this.SynchEnvelopeOperationCompleted, userState);
        }
        
        private void OnSynchEnvelopeOperationCompleted(object arg) {
            if ((this.SynchEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchEnvelopeCompleted(this, new SynchEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestSenderToken", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestSenderToken(string EnvelopeID, string AccountID, string ReturnURL) {
            object[] results = this.Invoke("RequestSenderToken", new object[] {
                        EnvelopeID,
                        AccountID,
                        ReturnURL});
            return ((string)(results[0]));
        }
        
        public void RequestSenderTokenAsync(string EnvelopeID, string AccountID, string ReturnURL) {
            this.RequestSenderTokenAsync(EnvelopeID, AccountID, ReturnURL, null);
        }
        
        public void RequestSenderTokenAsync(string EnvelopeID, string AccountID, string ReturnURL, object userState) {
            if ((this.RequestSenderTokenOperationCompleted == null)) {
                this.RequestSenderTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestSenderTokenOperationCompleted);
            }
            this.InvokeAsync("RequestSenderToken", new object[] {
                        EnvelopeID,
                        AccountID,
                        ReturnURL}, this.RequestSenderTokenOperationCompleted, userState);
        }
        
        private void OnRequestSenderTokenOperationCompleted(object arg) {
            if ((this.RequestSenderTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestSenderTokenCompleted(this, new RequestSenderTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestCorrectToken", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestCorrectToken(string EnvelopeID, bool SuppressNavigation, string ReturnURL) {
            object[] results = this.Invoke("RequestCorrectToken", new object[] {
                        EnvelopeID,
                        SuppressNavigation,
                        ReturnURL});
            return ((string)(results[0]));
        }
        
        public void RequestCorrectTokenAsync(string EnvelopeID, bool SuppressNavigation, string ReturnURL) {
            this.RequestCorrectTokenAsync(EnvelopeID, SuppressNavigation, ReturnURL, null);
        }
        
        public void RequestCorrectTokenAsync(string EnvelopeID, bool SuppressNavigation, string ReturnURL, object userState) {
            if ((this.RequestCorrectTokenOperationCompleted == null)) {
                this.RequestCorrectTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestCorrectTokenOperationCompleted);
            }
            this.InvokeAsync("RequestCorrectToken", new object[] {
                        EnvelopeID,
                        SuppressNavigation,
                        ReturnURL}, this.RequestCorrectTokenOperationCompleted, userState);
        }
        
        private void OnRequestCorrectTokenOperationCompleted(object arg) {
            if ((this.RequestCorrectTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestCorrectTokenCompleted(this, new RequestCorrectTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetFolderItems", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderResults GetFolderItems(FolderFilter FolderFilter) {
            object[] results = this.Invoke("GetFolderItems", new object[] {
                        FolderFilter});
            return ((FolderResults)(results[0]));
        }
        
        public void GetFolderItemsAsync(FolderFilter FolderFilter) {
            this.GetFolderItemsAsync(FolderFilter, null);
        }
        
        public void GetFolderItemsAsync(FolderFilter FolderFilter, object userState) {
            if ((this.GetFolderItemsOperationCompleted == null)) {
                this.GetFolderItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFolderItemsOperationCompleted);
            }
            this.InvokeAsync("GetFolderItems", new object[] {
                        FolderFilter}, this.GetFolderItemsOperationCompleted, userState);
        }
        
        private void OnGetFolderItemsOperationCompleted(object arg) {
            if ((this.GetFolderItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFolderItemsCompleted(this, new GetFolderItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetFolderList", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AvailableFolders GetFolderList(FoldersFilter FoldersFilter) {
            object[] results = this.Invoke("GetFolderList", new object[] {
                        FoldersFilter});
            return ((AvailableFolders)(results[0]));
        }
        
        public void GetFolderListAsync(FoldersFilter FoldersFilter) {
            this.GetFolderListAsync(FoldersFilter, null);
        }
        
        public void GetFolderListAsync(FoldersFilter FoldersFilter, object userState) {
            if ((this.GetFolderListOperationCompleted == null)) {
                this.GetFolderListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFolderListOperationCompleted);
            }
            this.InvokeAsync("GetFolderList", new object[] {
                        FoldersFilter}, this.GetFolderListOperationCompleted, userState);
        }
        
        private void OnGetFolderListOperationCompleted(object arg) {
            if ((this.GetFolderListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFolderListCompleted(this, new GetFolderListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/MoveEnvelopes", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool MoveEnvelopes(MoveEnvelopesArg Arg) {
            object[] results = this.Invoke("MoveEnvelopes", new object[] {
                        Arg});
            return ((bool)(results[0]));
        }
        
        public void MoveEnvelopesAsync(MoveEnvelopesArg Arg) {
            this.MoveEnvelopesAsync(Arg, null);
        }
        
        public void MoveEnvelopesAsync(MoveEnvelopesArg Arg, object userState) {
            if ((this.MoveEnvelopesOperationCompleted == null)) {
                this.MoveEnvelopesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveEnvelopesOperationCompleted);
            }
            this.InvokeAsync("MoveEnvelopes", new object[] {
                        Arg}, this.MoveEnvelopesOperationCompleted, userState);
        }
        
        private void OnMoveEnvelopesOperationCompleted(object arg) {
            if ((this.MoveEnvelopesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveEnvelopesCompleted(this, new MoveEnvelopesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/DeleteEnvelopes", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteEnvelopes(DeleteEnvelopesArg Arg) {
            object[] results = this.Invoke("DeleteEnvelopes", new object[] {
                        Arg});
            return ((bool)(results[0]));
        }
        
        public void DeleteEnvelopesAsync(DeleteEnvelopesArg Arg) {
            this.DeleteEnvelopesAsync(Arg, null);
        }
        
        public void DeleteEnvelopesAsync(DeleteEnvelopesArg Arg, object userState) {
            if ((this.DeleteEnvelopesOperationCompleted == null)) {
                this.DeleteEnvelopesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteEnvelopesOperationCompleted);
            }
            this.InvokeAsync("DeleteEnvelopes", new object[] {
                        Arg}, this.DeleteEnvelopesOperationCompleted, userState);
        }
        
        private void OnDeleteEnvelopesOperationCompleted(object arg) {
            if ((this.DeleteEnvelopesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteEnvelopesCompleted(this, new DeleteEnvelopesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/DeleteCaptiveRecipientsSignatures", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CaptiveRecipientResults DeleteCaptiveRecipientsSignatures(string AccountId, DeleteCaptiveRecipientsSignaturesArg Arg) {
            object[] results = this.Invoke("DeleteCaptiveRecipientsSignatures", new object[] {
                        AccountId,
                        Arg});
            return ((CaptiveRecipientResults)(results[0]));
        }
        
        public void DeleteCaptiveRecipientsSignaturesAsync(string AccountId, DeleteCaptiveRecipientsSignaturesArg Arg) {
            this.DeleteCaptiveRecipientsSignaturesAsync(AccountId, Arg, null);
        }
        
        public void DeleteCaptiveRecipientsSignaturesAsync(string AccountId, DeleteCaptiveRecipientsSignaturesArg Arg, object userState) {
            if ((this.DeleteCaptiveRecipientsSignaturesOperationCompleted == null)) {
                this.DeleteCaptiveRecipientsSignaturesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteCaptiveRecipientsSignaturesOperationCompleted);
            }
            this.InvokeAsync("DeleteCaptiveRecipientsSignatures", new object[] {
                        AccountId,
                        Arg}, this.DeleteCaptiveRecipientsSignaturesOperationCompleted, userState);
        }
        
        private void OnDeleteCaptiveRecipientsSignaturesOperationCompleted(object arg) {
            if ((this.DeleteCaptiveRecipientsSignaturesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCaptiveRecipientsSignaturesCompleted(this, new DeleteCaptiveRecipientsSignaturesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestEnvelope", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Envelope RequestEnvelope(string EnvelopeID, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestEnvelope", new object[] {
                        EnvelopeID,
                        IncludeDocumentBytes});
            return ((Envelope)(results[0]));
        }
        
        public void RequestEnvelopeAsync(string EnvelopeID, bool IncludeDocumentBytes) {
            this.RequestEnvelopeAsync(EnvelopeID, IncludeDocumentBytes, null);
        }
        
        public void RequestEnvelopeAsync(string EnvelopeID, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestEnvelopeOperationCompleted == null)) {
                this.RequestEnvelopeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestEnvelopeOperationCompleted);
            }
            this.InvokeAsync("RequestEnvelope", new object[] {
                        EnvelopeID,
                        IncludeDocumentBytes}, this.RequestEnvelopeOperationCompleted, userState);
        }
        
        private void OnRequestEnvelopeOperationCompleted(object arg) {
            if ((this.RequestEnvelopeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestEnvelopeCompleted(this, new RequestEnvelopeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/RequestEnvelopeWithDocumentFields", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Envelope RequestEnvelopeWithDocumentFields(string EnvelopeID, bool IncludeDocumentBytes) {
            object[] results = this.Invoke("RequestEnvelopeWithDocumentFields", new object[] {
                        EnvelopeID,
                        IncludeDocumentBytes});
            return ((Envelope)(results[0]));
        }
        
        public void RequestEnvelopeWithDocumentFieldsAsync(string EnvelopeID, bool IncludeDocumentBytes) {
            this.RequestEnvelopeWithDocumentFieldsAsync(EnvelopeID, IncludeDocumentBytes, null);
        }
        
        public void RequestEnvelopeWithDocumentFieldsAsync(string EnvelopeID, bool IncludeDocumentBytes, object userState) {
            if ((this.RequestEnvelopeWithDocumentFieldsOperationCompleted == null)) {
                this.RequestEnvelopeWithDocumentFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestEnvelopeWithDocumentFieldsOperationCompleted);
            }
            this.InvokeAsync("RequestEnvelopeWithDocumentFields", new object[] {
                        EnvelopeID,
                        IncludeDocumentBytes}, this.RequestEnvelopeWithDocumentFieldsOperationCompleted, userState);
        }
        
        private void OnRequestEnvelopeWithDocumentFieldsOperationCompleted(object arg) {
            if ((this.RequestEnvelopeWithDocumentFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestEnvelopeWithDocumentFieldsCompleted(this, new RequestEnvelopeWithDocumentFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetConnectFailures", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConnectFailure[] GetConnectFailures(ConnectFailuresFilter ConnectFailuresFilter) {
            object[] results = this.Invoke("GetConnectFailures", new object[] {
                        ConnectFailuresFilter});
            return ((ConnectFailure[])(results[0]));
        }
        
        public void GetConnectFailuresAsync(ConnectFailuresFilter ConnectFailuresFilter) {
            this.GetConnectFailuresAsync(ConnectFailuresFilter, null);
        }
        
        public void GetConnectFailuresAsync(ConnectFailuresFilter ConnectFailuresFilter, object userState) {
            if ((this.GetConnectFailuresOperationCompleted == null)) {
                this.GetConnectFailuresOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConnectFailuresOperationCompleted);
            }
            this.InvokeAsync("GetConnectFailures", new object[] {
                        ConnectFailuresFilter}, this.GetConnectFailuresOperationCompleted, userState);
        }
        
        private void OnGetConnectFailuresOperationCompleted(object arg) {
            if ((this.GetConnectFailuresCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConnectFailuresCompleted(this, new GetConnectFailuresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/PublishConnectFailures", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PublishConnectFailuresResult[] PublishConnectFailures(PublishConnectFailuresFilter PublishConnectFailuresFilter) {
            object[] results = this.Invoke("PublishConnectFailures", new object[] {
                        PublishConnectFailuresFilter});
            return ((PublishConnectFailuresResult[])(results[0]));
        }
        
        public void PublishConnectFailuresAsync(PublishConnectFailuresFilter PublishConnectFailuresFilter) {
            this.PublishConnectFailuresAsync(PublishConnectFailuresFilter, null);
        }
        
        public void PublishConnectFailuresAsync(PublishConnectFailuresFilter PublishConnectFailuresFilter, object userState) {
            if ((this.PublishConnectFailuresOperationCompleted == null)) {
                this.PublishConnectFailuresOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishConnectFailuresOperationCompleted);
            }
            this.InvokeAsync("PublishConnectFailures", new object[] {
                        PublishConnectFailuresFilter}, this.PublishConnectFailuresOperationCompleted, userState);
        }
        
        private void OnPublishConnectFailuresOperationCompleted(object arg) {
            if ((this.PublishConnectFailuresCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishConnectFailuresCompleted(this, new PublishConnectFailuresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/GetSharedAccess", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetSharedAccessResult GetSharedAccess(string AccountId, SharedAccessFilter SharedAccessFilter) {
            object[] results = this.Invoke("GetSharedAccess", new object[] {
                        AccountId,
                        SharedAccessFilter});
            return ((GetSharedAccessResult)(results[0]));
        }
        
        public void GetSharedAccessAsync(string AccountId, SharedAccessFilter SharedAccessFilter) {
            this.GetSharedAccessAsync(AccountId, SharedAccessFilter, null);
        }
        
        public void GetSharedAccessAsync(string AccountId, SharedAccessFilter SharedAccessFilter, object userState) {
            if ((this.GetSharedAccessOperationCompleted == null)) {
                this.GetSharedAccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSharedAccessOperationCompleted);
            }
            this.InvokeAsync("GetSharedAccess", new object[] {
                        AccountId,
                        SharedAccessFilter}, this.GetSharedAccessOperationCompleted, userState);
        }
        
        private void OnGetSharedAccessOperationCompleted(object arg) {
            if ((this.GetSharedAccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSharedAccessCompleted(this, new GetSharedAccessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.docusign.net/API/3.0/SetSharedAccess", RequestNamespace="http://www.docusign.net/API/3.0", ResponseNamespace="http://www.docusign.net/API/3.0", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SetSharedAccessResult SetSharedAccess(SetSharedAccessRequest SetSharedAccessRequest) {
            object[] results = this.Invoke("SetSharedAccess", new object[] {
                        SetSharedAccessRequest});
            return ((SetSharedAccessResult)(results[0]));
        }
        
        public void SetSharedAccessAsync(SetSharedAccessRequest SetSharedAccessRequest) {
            this.SetSharedAccessAsync(SetSharedAccessRequest, null);
        }
        
        public void SetSharedAccessAsync(SetSharedAccessRequest SetSharedAccessRequest, object userState) {
            if ((this.SetSharedAccessOperationCompleted == null)) {
                this.SetSharedAccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSharedAccessOperationCompleted);
            }
            this.InvokeAsync("SetSharedAccess", new object[] {
                        SetSharedAccessRequest}, this.SetSharedAccessOperationCompleted, userState);
        }
        
        private void OnSetSharedAccessOperationCompleted(object arg) {
            if ((this.SetSharedAccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSharedAccessCompleted(this, new SetSharedAccessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
