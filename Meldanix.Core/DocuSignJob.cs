/*
 * Sends repository documents to DocuSign for signing and brings the signed results back into the
 * repository. Uploads go either through DocuSign templates, chosen by a keyword on each document,
 * or through a plain envelope built from configured signature tabs and signers; both paths
 * persistently check the documents out first and then record the envelope and each document
 * through ICICDataAccess in LogEnvelope. AttemptDownload polls the pending envelopes for each
 * credential set, writes signed bytes back as a revision, overwrite or rendition, updates stored
 * statuses and checks documents back in. The token methods return sender, correction and history
 * views for envelopes already recorded. Every instance shares the worker that initialize builds
 * from the credentials, the error and errorMessage pair that many methods set instead of throwing,
 * and the acquiredCheckouts list that checkOutDocuments fills and that undoCheckouts or
 * LogEnvelope empties.
 */
using Meldanix.Core.CIC;
using Meldanix.Core.Data;
using Meldanix.Core.HostedSigning.Data;
using Meldanix.Core.HostedSigning.Interfaces;
using Meldanix.Core.HostedSigning.Models;
using Meldanix.Core.HostedSigning.Services;
using DocuSignService;
using DocuSignService.DocuSignWS;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Holds the state of one signing job for one session. Each constructor calls initialize, which
    /// builds the DocuSign worker, so the worker exists only after construction and only when
    /// credentials were found or the user is a super user.
    /// </summary>
    public sealed class DocuSignJob: ISignOnBaseService
    {
      #region private fields

      /// <summary>
      /// When true, the envelope is created with CreateEnvelope and is not sent, and LogEnvelope
      /// records its documents with status 5. uploadWithoutDocuSignTemplate also switches it to
      /// true when no signers are found outside a workflow call.
      /// </summary>
      private bool uploadAsDraft;
      /// <summary>
      /// Set to true only by doesPackageListContainErrors and GetHistoryToken, right after a sender
      /// token was requested for a draft envelope; nothing here sets it back to false, and it is
      /// exposed through TokenIsForDraft.
      /// </summary>
      private bool drafttoken;
      /// <summary>
      /// Assigned in initialize. When there are no credentials and the user is not a super user it
      /// is left unassigned, so every method that calls it needs credentials to have been present
      /// at construction.
      /// </summary>
      private IDocuSignWorker docuSignWorker;
      /// <summary>
      /// Signers gathered by GetSigners. AddSignatures matches tabs to these entries and AddSigners
      /// turns them into envelope recipients, so GetSigners must run before both.
      /// </summary>
      private List<CICSignerInfo> packageSigners;
      /// <summary>
      /// Overwritten by each GetSignatures call in GetSigners and AddSignatures, so it only holds
      /// the configuration of the document type read most recently.
      /// </summary>
      private CICSigConfigList documentSignatures;
      /// <summary>
      /// The list constructors start it at SUCCESS, and initialize may then set NO_CREDENTIALS.
      /// uploadWithoutDocuSignTemplate and UploadWithTemplate go on only while it is still SUCCESS,
      /// so a failure left by an earlier call on the same instance blocks later uploads.
      /// </summary>
      private ErrorCodeDocuSignJob error;
      /// <summary>
      /// Signers passed in by the caller. When it is empty GetSigners reads signer names and emails
      /// from document keywords instead; the session-only constructor leaves it null.
      /// </summary>
      private ElementList _signers;
      private DocumentList _itemList;
      private Session _session;
      private DocuSignConfigSData docuSignConfigSData;
      /// <summary>
      /// Loaded in initialize from the credential set's authmethod and read by
      /// updateEnvelopeIDKeyword to find the keyword type that receives the envelope ID.
      /// AttemptDownload uses its own local copy for each credential set it polls.
      /// </summary>
      private DSImporterSettings importerSettings;
      private string errorMessage = string.Empty;
      /// <summary>
      /// ID of the envelope last created or handled. LogEnvelope and the upload paths set it,
      /// UploadWithCustomEmail returns it through ID, and AttemptDownload sets it so the messages
      /// written by findDocHandle name the envelope.
      /// </summary>
      private string envelopeID = string.Empty;
      /// <summary>
      /// Empty unless UploadWithCustomEmail supplied text. While empty, a non-draft upload uses a
      /// default subject and a draft leaves the subject unset.
      /// </summary>
      private string emailSubjectLine = string.Empty;
      private string emailBody = string.Empty;
      /// <summary>
      /// Persistent checkouts taken by checkOutDocuments during the current upload. undoCheckouts
      /// releases and clears them on failure, while LogEnvelope only clears the list on success, so
      /// those documents stay checked out while the envelope is out for signing.
      /// </summary>
      private CheckOutItemPersistentList acquiredCheckouts = new CheckOutItemPersistentList();

      #endregion

      #region public constructors

      /// <summary>
      /// Session-only form: the item list, signer list and packageSigners stay null, so it suits
      /// calls that do not read them, such as AttemptDownload and the token methods.
      /// </summary>
      public DocuSignJob(Session session)
      {
        _session = session;
        initialize(false);
      }

      public DocuSignJob(DocumentList itemList, Session session)
      {
        this._session = session;
        this._itemList = itemList;
        // An empty signer list makes GetSigners read signers from document keywords.
        this._signers = new ElementList();
        this.packageSigners = new List<CICSignerInfo>();
        // Set before initialize so that a NO_CREDENTIALS result from initialize is not
        // overwritten.
        this.error = ErrorCodeDocuSignJob.SUCCESS;
        this.initialize(false);
      }

      /// <summary>
      /// signers holds caller-chosen recipients as elements with Name, Email, Keyword and Signum
      /// values, which GetSigners reads; _uploadAsDraft makes the upload create a draft instead of
      /// sending.
      /// </summary>
      public DocuSignJob(DocumentList itemList, Session session, ElementList signers, bool _uploadAsDraft)
      {
        this._session = session;
        this._itemList = itemList;
        this._signers = signers;
        this.packageSigners = new List<CICSignerInfo>();
        this.error = ErrorCodeDocuSignJob.SUCCESS;
        initialize(_uploadAsDraft);
      }

      #endregion

      #region public properties

      /// <summary>
      /// Filled only by BeginUpload when it returns COLLECT_TEMPLATE_RECIPIENTS, with one entry per
      /// recipient of each template, so the caller can complete the recipients and pass them to
      /// UploadWithTemplate.
      /// </summary>
      public List<DSRecipientInfo> Recipients { get; private set; }

      public bool TokenIsForDraft
      {
        get { return this.drafttoken; }
      }

      public string ErrorMessage
      {
        get { return this.errorMessage; }
      }

      #endregion

      #region public static methods
      // this one allows you to undo the checkout for a specific document if it was checked out via DocuSign.
      public static bool UndoDocuSignCheckout(Session session, long docID)
      {
        bool result = false;

        // Only a checkout whose type is DocuSign is undone; any other checkout, or no checkout at
        // all, leaves result false.
        if (CheckOutItemPersistent.IsDocumentCheckedOut(session, docID))
        {
          CheckOutItemPersistent checkOutItem = CheckOutItemPersistent.GetCheckOutItem(session, docID);
          if (checkOutItem.CheckOutType == CheckOutItemPersistent.CheckOutItemType.DocuSign)
          {
            // The privilege override is scoped by the using block, so it applies to the undo
            // alone.
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.WorkflowResumeWorkflow))
            {
              result = checkOutItem.TryUndo();
            }
          }
        }
        return result;
      }

      public static ElementList GetTemplates(Session s)
      {
        // Reads the session's hosted-signing credentials directly; without them the method returns
        // null rather than an empty list.
        CICConfigSettings settings = CICDataAccessRegistry.Instance.GetService().Create(s).GetDSCredentials((long)AuthMethod.OBSys_DSA);

        if (settings == null)
        {
          return null;
        }

        ElementList elements = new ElementList();

        // The wrapper is configured the same way as in uploadWithoutDocuSignTemplate: login,
        // integrator key, optional on-behalf email and an optional URL that replaces the default
        // when non-empty.
        using (DocuSignService.ServiceWrapper wrapper = new DocuSignService.ServiceWrapper())
        {
          wrapper.UserName = settings.cicloginemail;
          wrapper.Password = settings.cicloginpassword;
          wrapper.IntegratorKey = Meldanix.Core.HostedSigning.Services.DocuSignWorker.IntegratorKey;
          // Sending on behalf of the user needs both the SendOnBehalf bit in the credential flags
          // and a non-empty user email; otherwise the account login sends.
          if (settings.flags.IsFlagSet(DSFlags.SendOnBehalf) && s.User.EmailAddress.Length > 0)
          {
            wrapper.SendOnBehalfOfEmail = s.User.EmailAddress;
          }
          if (settings.cicurl.Length > 0)
          {
            wrapper.Url = settings.cicurl;
          }

          try
          {
            EnvelopeTemplateDefinition[] templates = wrapper.RequestTemplates(settings.dsaccountid, true);

            foreach (EnvelopeTemplateDefinition template in templates)
            {
              Element e = new Element();
              e["name"] = template.Name;
              // IDs are upper-cased here, and the template comparisons elsewhere in this class
              // upper-case both sides, so matching does not depend on case.
              e["id"] = template.TemplateID.ToUpper();
              elements.Add(e);
            }
          }
          catch (Exception ex)
          {
            // Any request failure is logged and null returned, the same value as for missing
            // credentials, so callers can tell the two apart only from the log.
            ErrorViewerWriter.Write(ex);
            return null;
          }
        }

        return elements;
      }

      public static List<Recipient> CreateRecipientList(List<CICSignerInfo> signers)
      {
        List<Recipient> recipients = new List<Recipient>();

        CICSignerInfo ci;
        List<string> namelist = new List<string>();

        // Builds one Signer recipient per distinct signer name. A later entry with the same name
        // is skipped even if its email differs: for signers Ann/a@x then Ann/b@x, one recipient
        // with a@x is produced.
        for (int i = 0; i < signers.Count; i++)
        {
          ci = (CICSignerInfo)signers[i];

          if (!namelist.Contains(ci.signername))
          {
            Recipient r = new Recipient();
            // The recipient ID is the signer's id, the same value AddSignatures writes into each
            // tab's RecipientID, which is how tabs are tied to recipients.
            r.ID = ci.id.ToString();
            r.Email = ci.signeremail;
            r.UserName = ci.signername;
            r.Type = RecipientTypeCode.Signer;
            r.RequireIDLookup = true;

            namelist.Add(ci.signername);
            recipients.Add(r);
          }
        }

        return recipients;
      }
      #endregion

      #region methods

      #region docusign service related public methods




      /// <summary>
      /// DownloadCertificateForEnvelope
      /// </summary>
      /// <param name="envelopeID"></param>
      /// <returns>itemnum</returns>
      public long DownloadCertificateForEnvelope(string envelopeid)
      {
        // -1 is returned on every early exit and on failure; a real item number is returned only
        // after the certificate was archived.
        long itemnum = -1;
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);
        CICConfigSettings credentials = da.GetDSCredentials((long)AuthMethod.OBSys_DSA);
        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          return itemnum;
        }

        // if no document type is configured for the certificate, don't store it. return not configured for Cert archive error 

        if (credentials.itemtypenum <= 0)
        {
          this.errorMessage = Strings.GetString("STR_RC_DS_CERT_ITEMTYPE_NOTCONFIGURED");
          return itemnum;
        }

        try
        {
          // The worker fetches the certificate; any exception from it or from archiving is caught
          // below and reported as CORRECTTOKEN_FAILED.
          DocumentGeneric document = this.docuSignWorker.RequestCertificate(envelopeid);
          // The envelope's history row is updated with the stored item number only when archiving
          // succeeded.
          if (ArchiveCertificateOfCompletion(document, credentials.itemtypenum, envelopeid, out itemnum))
          {
            // store onbase item and upate DB entry
            CICPackageHist envelope = da.GetPackageHist(envelopeid);
            envelope.itemnum = itemnum;
            da.UpdatePackageStatus(envelope);
          }
        }
        catch (Exception ex)
        {
          Meldanix.Logging.ErrorViewerWriter.Write(ex);
          this.errorMessage = ex.Message;
          this.error = ErrorCodeDocuSignJob.CORRECTTOKEN_FAILED;
          return itemnum;
        }
        
        return itemnum;
      }

      /// <summary>
      /// ArchiveEnvelopePDF
      /// </summary>
      /// <param name="envelopePDF">document type DocumentGeneric</param>
      /// <param name="itemtypenum">document type</param>
      /// <param name="keytypenum"> keyword type</param>
      /// <param name="envelopeID"> envelopeID</param>
      /// <param name="itemnum">ouput the item number generated by onbase during archiving</param>
      /// <returns>archiving success or not</returns>
      public bool ArchiveEnvelopePDF(DocumentGeneric envelopePDF, long itemtypenum, long keytypenum, string envelopeID, out long itemnum)
      {
        bool result = false;
        Document storedPDF = null;

        // An unknown keyword type throws out of this method; AttemptDownload calls it outside any
        // try, so the exception leaves AttemptDownload too.
        KeywordType kt = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keytypenum);
        if (kt == null)
        {
          throw new Exception(string.Format("Invalid Keyword Type ID: {0}", keytypenum));
        }

        // The new document gets one keyword holding the envelope ID, so the stored envelope PDF
        // can be found by that ID.
        Meldanix.Common.Core.Keywords.Keyword onBaseKeyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(this._session, kt);
        onBaseKeyword.SetLocalizedString(envelopeID);

        StorageProvider sp = new StorageProvider(this._session);

        // The bytes are wrapped in a stream that is disposed when the using block ends, after
        // StoreNewDocument has consumed it.
        using (MemoryStream ms = new MemoryStream(envelopePDF.DocumentBytes))
        {
          PageData streamData = new PageData(ms, "pdf");

          DocumentStorageProperties properties = new DocumentStorageProperties();

          // File type 16 is looked up by ID for the data source, the same value used wherever this
          // class stores or selects renditions.
          properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16);
          properties.DocumentProperties.DocumentType = DocumentType.FromID(this._session, itemtypenum);
          KeywordList kwlist = new KeywordList();
          kwlist.Add(onBaseKeyword);
          properties.KeywordProperties.Keywords = kwlist;
          // When itemtypenum names no document type, nothing is stored, itemnum is 0, the
          // localized error is logged and false is returned.
          if (properties.DocumentProperties.DocumentType != null)
          {
            storedPDF = sp.StoreNewDocument(streamData, properties);
            itemnum = storedPDF.ID;
          }
          else
          {
            itemnum = 0;
            this.errorMessage = Strings.GetString("STR_RC_DS_ARCHIVE_CERT_ERROR_ID", envelopeID);
            ErrorViewerWriter.WriteMessage(this.errorMessage);
          }
        }

        // Success means a stored document came back from the storage provider.
        if (storedPDF != null)
        {
          result = true;
        }
        return result;
      }

      /// <summary>
      /// ArchiveCertificateOfCompletion
      /// </summary>
      /// <param name="certificate">document type DocumentGeneric</param>
      /// <param name="itemtypenum">document type</param>
      /// <param name="envelopeID">envelopeID</param>
      /// <param name="itemnum">ouput the item number generated by onbase during archiving</param>
      /// <returns>archiving success or not</returns>
      public bool ArchiveCertificateOfCompletion(DocumentGeneric certificate, long itemtypenum, string envelopeID, out long itemnum)
      {
        // Works like ArchiveEnvelopePDF, but the stored certificate gets no envelope ID keyword.
        bool result = false;
        Document storedCertificate = null;

        StorageProvider sp = new StorageProvider(this._session);

        using (MemoryStream ms = new MemoryStream(certificate.DocumentBytes))
        {
          // get stream
          PageData streamData = new PageData(ms, "pdf");

          // The storage properties set are the same as those for a new document imported
          //   through the desktop client.  See that implementation for details of these
          //   values.
          DocumentStorageProperties properties = new DocumentStorageProperties();

          properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16);
          properties.DocumentProperties.DocumentType = DocumentType.FromID(this._session, itemtypenum);
          // An unknown document type leaves itemnum at 0 and logs the message naming the envelope,
          // so the caller's certificate item number stays unchanged.
          if (properties.DocumentProperties.DocumentType != null)
          {
            storedCertificate = sp.StoreNewDocument(streamData, properties);
            itemnum = storedCertificate.ID;
          }
          else
          {
            itemnum = 0;
            this.errorMessage = Strings.GetString("STR_RC_DS_ARCHIVE_CERT_ERROR_ID", envelopeID);
            ErrorViewerWriter.WriteMessage(this.errorMessage);
          }
        }
        if (storedCertificate != null)
        {
          result = true;
        }
        return result;
      }

      /// <summary>
      /// Perform last method in the DocuSign Uplaod process - this method will check all documents in the Envelope for Status code = Sent. Other
      /// documents will have thier status codes updated in the bases (such as voided.  Voided documents are immediatly checked back in.  Documents
      /// with other statuses (which haven't been uploaded to the Onbase procesor will be checked back in during the next attempt to Download them.)
      /// </summary>
      /// <returns></returns>
      public bool AttemptDownload()
      {
        bool result = false;
        CICPackageHist envelope = null;
        CICConfigSettingsList credentialsList;
        bool completedDoc = false;
        // One data access object is used for every credential set and envelope in this poll.
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);

         // Non-super users poll only their own institution's credentials; a super user polls every
         // credential set, which is why initialize gives super users a worker even with blank
         // credentials.
         if (!this._session.User.IsSuperUser)
        {

          CICConfigSettings credentials = this.getDocuSignCredentials();
          credentialsList = new CICConfigSettingsList();

          if (null != credentials)
          {
            credentialsList.Add(credentials);
          }
        }
        else
        {
          credentialsList = da.GetAllDSCredentials();
        }

        // No credentials at all sets NO_CREDENTIALS and skips the poll.
        if (credentialsList.Count > 0)
        {
          foreach (CICConfigSettings set in credentialsList)
          {
            // The worker is rebound to each credential set in turn with an empty on-behalf email;
            // the session's own credentials are restored after the loop.
            this.docuSignWorker.OverrideCredentials(set.cicloginemail, set.cicloginpassword, string.Empty, set.dsaccountid, set.cicurl);

            // A local copy that hides the field: each credential set's importer settings decide
            // whether completed envelopes are archived as one envelope PDF.
            DSImporterSettings importerSettings = this.getDSImporterSettings(set.authmethod);

            bool hasTemplates = false;

            // A certificate document type on the credential set turns on certificate archiving for
            // envelopes completed under it.
            if (set.itemtypenum > 0)
            {
              hasTemplates = true;
            }

            //Get envelope history for envelopes with 'Sent' status codes
            CICPackageHistList pendingPackages = da.GetPendingPackagesForInstitution(set.authmethod);

            if (pendingPackages.Count > 0)
            {
              List<string> envelopeIds = new List<string>();

              for (int j = 0; j < pendingPackages.Count; j++)
              {
                envelopeIds.Add(((CICPackageHist)pendingPackages[j]).cicpackageid);
              }

              List<EnvelopeStatusGeneric> statusList = new List<EnvelopeStatusGeneric>();

              // A failed status request marks DOWNLOADFAILED and moves on to the next credential
              // set, so one failing account does not stop the others.
              try
              {
                statusList = this.docuSignWorker.RequestStatusCodes(envelopeIds);
              }
              catch (Exception ex)
              {
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
                this.errorMessage = ex.Message;
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(Strings.GetString("STR_RC_DS_REQUESTSTATUSCODES_FAILED"));
                this.error = ErrorCodeDocuSignJob.DOWNLOADFAILED;
                continue;
              }
              // Checking for envelopes that Onbase did not find the status for
              //   (the most likely cause is the envelope being purged by Docusign).
              var missingEnvelopeIds = envelopeIds.Except(statusList.Select(x => x.EnvelopeId));
              var time = DataSource.GetDataSourceTime(this._session.DataSourceName);
              foreach (var envelopeId in missingEnvelopeIds)
              {
                statusList.Add(new EnvelopeStatusGeneric(envelopeId, time, DocuSignEnvelopeStatusCodes.Purged.ToString()));
              }

              foreach (EnvelopeStatusGeneric envelope2 in statusList)
              {
                // A completed envelope whose importer settings name a document type is stored
                // whole as one new PDF document; otherwise each signed document is written back
                // onto its source document in the branch below.
                if (envelope2.DocuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Completed && importerSettings.itemtypenum > 0)
                {
                  long itemnum = -1;
                  DocumentGeneric certificate = this.docuSignWorker.RequestEnvelopePDF(envelope2.EnvelopeId);
                  if (this.ArchiveEnvelopePDF(certificate, importerSettings.itemtypenum, importerSettings.keytypenum, envelope2.EnvelopeId, out itemnum))
                  {
                    // The history row and envelope items are looked up by the ID carried on the
                    // returned PDF.
                    envelope = da.GetPackageHist(certificate.ID);

                    foreach (CICItemXPackage curDoc in da.GetEnvelopeItems(certificate.ID))
                    {
                      // Each item of the envelope gets document status 3, the value this class
                      // writes for completed documents, and is checked in so it can be edited
                      // again.
                      curDoc.cicdocstatus = 3;
                      da.UpdateDocStatus(curDoc);

                      Document document = Document.FromID(this._session, curDoc.itemnum);
                      CheckInDocument(document);
                    }

                    // The download date uses the data source clock, not the local machine clock.
                    DateTime time2 = DataSource.GetDataSourceTime(this._session.DataSourceName);
                    envelope.downloaddate = time2;
                    envelope.cicpackagestatus = 3;
                    if (hasTemplates)
                    {
                      // A certificate failure is logged as DOWNLOADFAILED but the package status
                      // update below still runs, so the envelope is still recorded as completed.
                      try
                      {
                        DocumentGeneric completeCert = this.docuSignWorker.RequestCertificate(envelope.cicpackageid);
                        long certNum = 0;
                        if (this.ArchiveCertificateOfCompletion(completeCert, set.itemtypenum, envelope.cicpackageid, out certNum))
                        {
                          envelope.itemnum = certNum;
                        }
                      }
                      catch (Exception ex)
                      {
                        Meldanix.Logging.ErrorViewerWriter.Write(ex);
                        this.error = ErrorCodeDocuSignJob.DOWNLOADFAILED;
                      }
                    }
                    da.UpdatePackageStatus(envelope);
                  }
                }
                else
                {

                  if (envelope2.DocuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Completed)
                  {
                    EnvelopeGeneric envelope3;
                    try
                    {
                      // A failure to fetch the envelope leaves envelope3 null; the store loop then
                      // runs no iterations and the history row is not updated in this poll.
                      envelope3 = this.docuSignWorker.RequestEnvelope(envelope2.EnvelopeId);
                    }
                    catch (Exception ex)
                    {
                      Meldanix.Logging.ErrorViewerWriter.Write(ex);
                      this.errorMessage = ex.Message;
                      this.error = ErrorCodeDocuSignJob.DOWNLOADFAILED;
                      envelope3 = null;
                    }

                    if (envelope3 != null)
                    {
                      foreach (DocumentGeneric curDoc2 in envelope3.Documents)
                      {
                        // Documents without a stored handle get one parsed from their name by
                        // findDocHandle, which needs envelopeID set for its log message.
                        if (curDoc2.OnBaseDocHandle == string.Empty)
                        {
                          this.envelopeID = envelope2.EnvelopeId;
                          curDoc2.OnBaseDocHandle = this.findDocHandle(curDoc2);
                        }

                      }
                      // When DocuSign returns more documents than were recorded for the envelope,
                      // only documents whose handle equals a recorded item number are kept,
                      // dropping documents added outside this system.
                      if (envelope3.Documents.Count > da.DocumentsInEnvelope(envelope2.EnvelopeId))
                      {
                        envelope3.Documents = this.filterExternalDocuments(envelope2.EnvelopeId, envelope3.Documents);
                      }
                    }
                    // completedDoc is true only when every stored document was stored.
                    completedDoc = false;
                    bool storeFailed = false;
                    for (int i = 0; envelope3 != null && i < envelope3.Documents.Count; i++)
                    {
                      DocumentGeneric curDoc = envelope3.Documents[i];

                      long itemnum = 0;
                      if (curDoc.OnBaseDocHandle != string.Empty)
                      {
                        // A stored handle is the repository item number as text; Convert.ToInt64
                        // throws on any non-numeric value.
                        itemnum = Convert.ToInt64(curDoc.OnBaseDocHandle);
                      }
                      else
                      {
                        // The item number is taken from the trailing bracket of the name written
                        // by getDocumentBytes. For "Contract (1234)", Remove drops everything up
                        // to and including the last '(' giving "1234)", and TrimEnd leaves "1234".
                        string onBaseID = curDoc.Name;

                        int openBarIndex = onBaseID.LastIndexOf('(');
                        int closeBarIndex = onBaseID.LastIndexOf(')');

                        if ((openBarIndex == -1) || (closeBarIndex == -1))
                        {
                          ErrorViewerWriter.WriteMessage(Strings.GetString("STR_DS_UNABLETOPARSEDOCHANDLE", curDoc.Name, envelope2.EnvelopeId, curDoc.ID));
                          // Without brackets the DocuSign document ID is used instead; if that is
                          // not numeric, Convert.ToInt64 throws.
                          itemnum = Convert.ToInt64(curDoc.ID);
                        }
                        else
                        {
                          onBaseID = onBaseID.Remove(0, openBarIndex + 1);
                          onBaseID = onBaseID.TrimEnd(')');
                          itemnum = Convert.ToInt64(onBaseID);
                        }
                      }

                      // Item numbers of zero or less are skipped and leave completedDoc as it was.
                      if (itemnum > 0)
                      {
                        // storeFailed latches failure: for results true, false, true completedDoc
                        // becomes true, then false, then true && !true = false, so one failed
                        // store keeps the envelope from being finished.
                        completedDoc = this.storeDocument(curDoc, itemnum, ref envelope) && !storeFailed;
                        storeFailed = !completedDoc;
                      }
                    }

                    // loop will complete only after all documents in the envelope with completed status have been checked back in.  Then, This next section
                    // will complete this envelope's processing (IE: Checking for the existence of templates, and 
                    if (completedDoc && envelope != null)
                    {
                      DateTime time2 = DataSource.GetDataSourceTime(_session.DataSourceName);
                      envelope.downloaddate = time2;
                      envelope.cicpackagestatus = 3;

                      if (hasTemplates)
                      {
                        try
                        {
                          DocumentGeneric completeCert = this.docuSignWorker.RequestCertificate(envelope.cicpackageid);
                          long certNum = 0;
                          if (this.ArchiveCertificateOfCompletion(completeCert, set.itemtypenum, envelope.cicpackageid, out certNum))
                          {
                            envelope.itemnum = certNum;
                          }
                        }
                        catch (Exception ex)
                        {
                          Meldanix.Logging.ErrorViewerWriter.Write(ex);
                          this.error = ErrorCodeDocuSignJob.DOWNLOADFAILED;
                        }
                      }
                      da.UpdatePackageStatus(envelope);
                    }
                  }
                  else
                  {
                    // Statuses other than Completed only update the stored statuses and, for ended
                    // envelopes, check documents in.
                    this.updateStatuses(envelope2.EnvelopeId, envelope2.DocuSignEnvelopeStatusCode);
                  }
                }
              }
            }
          }

          // The worker is returned to this session's own credentials after polling.
          CICConfigSettings ownCredentials = da.GetDSCredentials((long)AuthMethod.OBSys_DSA);
          if (null != ownCredentials)
          {
            string ownRedirectEmail = string.Empty;
            if (ownCredentials.flags.IsFlagSet(DSFlags.SendOnBehalf) && this._session.User.EmailAddress.Length > 0)
            {
              ownRedirectEmail = this._session.User.EmailAddress;
            }
            this.docuSignWorker.OverrideCredentials(ownCredentials.cicloginemail, ownCredentials.cicloginpassword, ownRedirectEmail, ownCredentials.dsaccountid, ownCredentials.cicurl);
          }
        }
        else
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
        }
        return result;
      }

      /// <summary>
      /// Writes one signed document back onto its repository document and reports whether the store
      /// succeeded; it loads the envelope's history row into the caller's envelope through the ref
      /// parameter.
      /// </summary>
      private bool storeDocument(DocumentGeneric curDoc, long itemnum, ref CICPackageHist envelope)
      {
        bool isUploaded = false;
        CICItemXPackage cixp = null;
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);
        // A missing document logs a retrieval failure and returns false without touching the
        // history row.
        Document document = Document.FromID(this._session, itemnum);

        if (null != document)
        {
          // The uploaded-item row ties the document to its envelope; its cicpackageid selects the
          // history row passed back to AttemptDownload.
          cixp = da.GetUploadedItem(document.ID);
          envelope = da.GetPackageHist(cixp.cicpackageid);
          DocumentType docType = document.DocumentType;

          StorageProvider sp = new StorageProvider(this._session);

          using (MemoryStream ms = new MemoryStream(curDoc.DocumentBytes))
          {

            // get stream
            PageData streamData = new PageData(ms, "pdf");

            // The storage properties set are the same as those for a new document imported
            //   through the desktop client.  See that implementation for details of these
            //   values.
            DocumentStorageProperties properties = new DocumentStorageProperties();

            // Setting Document on the properties makes the stores below target this existing
            // document instead of creating a new one.
            properties.DocumentProperties.DocumentType = docType;
            properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16);
            properties.DocumentProperties.Document = document;

              // Check in Document first

              CheckInDocument(document);

            // Revisable document types receive the signed file as a new revision.
            if (docType.Options.Revisable)
            {
              if (null != sp.StoreRevision(streamData, properties))
              {
                isUploaded = true;
                        }
              else
              {
                isUploaded = false;
              }
            }
            else
            {
                    // For non-revisable types, an existing rendition of file type 16 is
                    // overwritten; otherwise the signed file is added as a new rendition.
                    RenditionList renditions = new RenditionList();

 

                // The privilege override lets the rendition list be read regardless of the user's
                // view and edit rights on the document type.
                using (this._session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { 
                          DocumentPrivilege.ViewFileData, DocumentPrivilege.EditFileData}))
                {
                  renditions = document.GetRenditions();
                }

                bool isPDFRendition = false;
                foreach (Rendition rendition in renditions)
                {
                  if (rendition.FileType == FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16))
                  {
                    isPDFRendition = true;
                      }
                    }

                if (isPDFRendition)
                {
                  if (null != sp.StoreDocumentOverwrite(streamData, properties))
                  {
                    isUploaded = true;
                    }
                  else
                  {
                    isUploaded = false;
                  }
                }
                else
                {                
                  // A rendition store exception is logged with the document name and leaves
                  // isUploaded false, which leads to the re-checkout below.
                  try
                  {
                    if (null != sp.StoreRendition(streamData, properties))
                  {
                      isUploaded = true;
                    }
                    else
                    {
                      isUploaded = false;
                    }
                  }
                  catch (Exception rex)
                {
                    ErrorViewerWriter.Write(rex);
                    this.errorMessage = Strings.GetString("STR_RC_DS_RENDITION_ERROR", document.NameLocalized);
                    ErrorViewerWriter.WriteMessage(this.errorMessage);
                  }
                }
              }
  
            if (isUploaded)
            {
              // Status 3 is written only for the document that was stored, followed by a
              // ReturnedFromDocuSign audit entry.
              cixp.cicdocstatus = 3;
              da.UpdateDocStatus(cixp);
              Meldanix.Core.Audit.LogTransactionItem.ReturnedFromDocuSign logReturnedItem = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.ReturnedFromDocuSign>(this._session);
              logReturnedItem.Document = document;
              logReturnedItem.Save();
            }
            else
            {
              // A failed store puts the document back under a DocuSign checkout so it stays
              // locked; if even that fails, only a message is logged.
              using (_session.Security.OverrideDocumentTypeAllowPersistentCheckoutConfiguration())
              {
                CheckOutItemPersistent persistentCheckout;
                if (!CheckOutItemPersistent.TryCheckOut(this._session, itemnum, Strings.GetString("STR_DS_CHECKOUT_COMMENT"), out persistentCheckout, CheckOutItemPersistent.CheckOutItemType.DocuSign))
                {
                  this.errorMessage = Strings.GetString("STR_DS_FAILED_CHECKOUT_DOC", document.NameLocalized);
                  ErrorViewerWriter.WriteMessage(this.errorMessage);
                }
              }
            }
          }
        }
        else
        {
          ErrorViewerWriter.Write(1, Strings.GetString("STR_DS_SIGNEDRETRIEVALFAILED"));
        }
        return isUploaded;
      }

      private void updateStatuses(string envelopeId, DocuSignEnvelopeStatusCodes docuSignEnvelopeStatusCode)
      {
        // Maps a DocuSign status to the stored status: Declined 4, Deleted 6, Created 5, Voided 7,
        // Sent and Delivered 2, Purged 999. Any other code, Completed included, keeps -1 and
        // changes nothing.
        long status = -1;

        // we are updating the envelope status in database and updating the document status in bases and updating the CheckInDocument

        if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Declined)
        {
          status = 4;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Deleted)
        {
          status = 6;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Created)
        {
          status = 5;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Voided)
        {
          status = 7;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Sent)
        {
          status = 2;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Delivered)
        {
          status = 2;
        }
        else if (docuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Purged)
        {
          status = 999;
        }
        // The package row and every item row of the envelope receive the same status.
        if (status > -1)
        {
          ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);
          CICPackageHist envelope = da.GetPackageHist(envelopeId);
          envelope.cicpackagestatus = status;
          da.UpdatePackageStatus(envelope);

          foreach (CICItemXPackage curDoc in da.GetEnvelopeItems(envelopeId))
          {
            curDoc.cicdocstatus = status;
            da.UpdateDocStatus(curDoc);

            // Only the ended statuses 7, 6, 4 and 999 check documents in; Created and the
            // in-progress value 2 keep them checked out. For Voided, each document of the envelope
            // is set to 7 and checked in.
            if (status == 7 || status == 6 || status == 4 || status == 999)
            {
              Document document = Document.FromID(this._session, curDoc.itemnum);
              if (null != document)
              {
                CheckInDocument(document);
              }
            }
          }
        }

      }

      /// <summary>
      /// Returns the item number text parsed from the last bracket pair in the name, or the
      /// DocuSign document ID when there is none; a document that already has a handle yields an
      /// empty string.
      /// </summary>
      private string findDocHandle(DocumentGeneric doc)
      {
        string onBaseID = String.Empty;

        if (doc.OnBaseDocHandle == string.Empty)
        {
          onBaseID = doc.Name;

          int openBarIndex = onBaseID.LastIndexOf('(');
          int closeBarIndex = onBaseID.LastIndexOf(')');

          if ((openBarIndex == -1) || (closeBarIndex == -1))
          {
            ErrorViewerWriter.WriteMessage(Strings.GetString("STR_DS_UNABLETOPARSEDOCHANDLE", doc.Name, this.envelopeID, doc.ID));
            onBaseID = doc.ID;
          }
          else
          {
            // For "Report (42)" this leaves "42"; only trailing ')' characters are trimmed.
            onBaseID = onBaseID.Remove(0, openBarIndex + 1);
            onBaseID = onBaseID.TrimEnd(')');
          }
        }
        return onBaseID;
      }

      /// <summary>
      /// Keeps, in their original order, the documents whose handle equals the text form of an item
      /// number recorded for the envelope, and drops the rest.
      /// </summary>
      private DocumentGenericList filterExternalDocuments(string envelopeID, DocumentGenericList documents)
      {
        DocumentGenericList tempDocs = new DocumentGenericList();
        CICItemXPackageList itemList = CICDataAccessRegistry.Instance.GetService().Create(_session).GetEnvelopeItems(envelopeID);
        int j = 0;

        for(int i=0; i < documents.Count; i++)
        {
          bool add = false;
          DocumentGeneric document = documents[i];
          foreach (CICItemXPackage curDoc in itemList)
          {
            string handle = curDoc.itemnum.ToString();
            if (document.OnBaseDocHandle == handle)
            {
              add = true;
            }
          }
          if (add)
          {
            tempDocs.Add(documents[i]);
            j++;
          }
        }
        return tempDocs;
      }

      #endregion

      #region      DocuSignService Reworked methods 5-7-12

      /// <summary>
      /// BeginUpload - 
      /// This method should help facilitate the steps now required to Upload with a template.
      /// If the documents in the DocumentList are associated with a template,
      /// consider the entire uplaod process complete.
      /// After this method is called, client code should check to see if all documents had templates.
      /// If so, the ElementList Recipients is populated from the documents templates, and it's
      /// paramater to UploadWithTemplate, which will build an Envelope for the documents after the
      /// user has filled in any needed information on the recipient for the template.
      /// </summary>
      /// <param name="senderToken">this will be populated by a call in this method, returning the appropriate senderToken for the newly uploaded envelope</param>
      /// <returns>Integer value for the appropriate EnvelopeIDStatus enum value.</returns>
      public ErrorCodeDocuSignJob BeginUpload(ref string senderToken)
            {
        // Rows already recorded for the job's documents; documents never uploaded have no row.
        CICItemXPackageList uploadPackageList = this.GetPackageList(this._itemList);
        ErrorCodeDocuSignJob result = ErrorCodeDocuSignJob.SUCCESS;

        // either some (not all) documents are already uploaded to DocuSign for this docList, or all of them are already uploaded.

        if (!this.doesPackageListContainErrors(uploadPackageList, ref senderToken))
              {
          CICConfigSettings credentials = this.getDocuSignCredentials();

          List<DocTemplatePair> IDmap = new List<DocTemplatePair>();
          List<EnvelopeTemplateGeneric> templateList = null;

          // The template path needs credentials and a configured template keyword type; otherwise
          // templateList stays null and the plain upload runs.
          if (credentials != null && credentials.templatekeytypenum > 0)
          {
            templateList = this.getDocuSignTemplateList(this._itemList, credentials, out IDmap);
          }
          // templateList is null when there are no credentials or no template keyword type, when
          // only some documents carry a template keyword, or when the template request failed.
          if (null != templateList)
          {
                  // First tries to send straight away with recipients filled from document
                  // keywords. A false result that is not TEMPLATE_NODOC, which also covers a
                  // failed checkout or a rejected send, falls through to collecting recipients
                  // from the user.
                  if (this.buildTemplateEnvelopeFromOnBaseConfig(IDmap.ToList<DocTemplatePair>(), ref templateList))
                  {
                    result = ErrorCodeDocuSignJob.SUCCESS;
                  }
                  else if (this.error == ErrorCodeDocuSignJob.TEMPLATE_NODOC)
                  {
                    result = ErrorCodeDocuSignJob.TEMPLATE_NODOC;
                  }
                  else
                  {
                  this.Recipients = new List<DSRecipientInfo>();
                  long order = 0;

                  foreach (EnvelopeTemplateGeneric template in templateList)
                  {
                    // dID stays -1 when no pair names this template.
                    long dID = -1;

                    foreach (DocTemplatePair pair in IDmap)
                    {
                      if (pair.TemplateID.ToUpper() == template.TemplateID.ToUpper())
                      {
                        dID = pair.DocID;
                        // Removing the matched pair makes two documents sharing a template ID map
                        // to different documents in turn; the break is needed because the list is
                        // changed while it is being enumerated.
                        IDmap.Remove(pair);
                        break;
                      }
                    }

                    foreach (EnvelopeRecipientGeneric recipient in template.Envelope.Recipients)
                    {
                      DSRecipientInfo info = new DSRecipientInfo();
                      info.RoleName = recipient.RoleName;
                      info.RecipientID = recipient.ID;
                      info.RecipientName = recipient.UserName;
                      info.RecipientEmail = recipient.Email;
                      info.TemplateID = template.TemplateID;
                      info.RoutingOrder = recipient.RoutingOrder;
                      info.RecipientType = recipient.Type;
                      // TemplateNum is the template's zero-based position in templateList;
                      // recipients of the same template share it.
                      info.TemplateNum = order;
                      info.DocumentID = dID;
                      info.DocumentName = Document.FromID(this._session, dID).NameLocalized;
                      // TemplateDocID is the ID of the template's first document, which
                      // UploadWithTemplate reads as templatedocid to replace that document with
                      // the repository file.
                      info.TemplateDocID = template.Envelope.Documents[0].ID;
                      this.Recipients.Add(info);
                    }
                    order++;
                }
                //the recipient list is ready, but we don't have te complete envelope necessary to upload with the recipients. (Upload with template will take care of the envelope part.)
                result = ErrorCodeDocuSignJob.COLLECT_TEMPLATE_RECIPIENTS;
              }
            }
            else
                      {
              // For a draft, a sender token for the new envelope is returned so the caller can
              // open the sender view at once.
              bool uploaded = this.uploadWithoutDocuSignTemplate();
              if (uploaded && this.uploadAsDraft)
              {
                senderToken = this.GetSenderToken(this.envelopeID);
              }
              else if (!uploaded)
                {
                  result = ErrorCodeDocuSignJob.UPLOADFAILED;
                }
            }
          }
      // else the envelope upload is unsuccessfull for some other reason...
        else if (this.error == ErrorCodeDocuSignJob.SENDERTOKEN_FAILED)
        {
          result = this.error;
        }
        else if (senderToken != string.Empty || this.error == ErrorCodeDocuSignJob.ALREADYUPLOADED)

        {
          result = ErrorCodeDocuSignJob.ALREADYUPLOADED;
          this.errorMessage = Strings.GetString("STR_DS_ALREADYUPLOADED");
        }
        return result;
      }
      
      /// <summary>
      /// Get a new recipient view token for the signing ceremony.
      /// </summary>
      /// <param name="_envelopeID"></param>
      /// <returns></returns>
      public string GetCorrectToken(string _envelopeID)
      {
        // Credentials are checked even though the worker already holds its own, so a missing
        // configuration is reported as NO_CREDENTIALS before any request.
        CICConfigSettings credentials = CICDataAccessRegistry.Instance.GetService().Create(_session).GetDSCredentials((long)AuthMethod.OBSys_DSA);  // AuthType =2

        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          return string.Empty;
        }

        string token = string.Empty;

        try
        {
          token = this.docuSignWorker.GetCorrectToken(_envelopeID);
        }
        catch (Exception ex)
        {
          Meldanix.Logging.ErrorViewerWriter.Write(ex);
          this.errorMessage = ex.Message;
        }

        // An exception or a blank token both set CORRECTTOKEN_FAILED, and an empty string is
        // returned.
        if (string.IsNullOrWhiteSpace(token))
        {
          this.error = ErrorCodeDocuSignJob.CORRECTTOKEN_FAILED;
        }

        return token;
      }

      /// <summary>
      /// GetModifyToken
      /// </summary>
      /// <param name="docID">ID of document</param>
      /// <returns>recpient view token for specific recipient (signer)</returns>
      public string GetModifyToken(long docID)
      {
        string token = string.Empty;
        // The uploaded-item row finds the document's envelope; without a row only the NOTUPLOADED
        // message is set and an empty token returned.
        CICItemXPackage uploadedDoc = CICDataAccessRegistry.Instance.GetService().Create(this._session).GetUploadedItem(docID);

        if (null != uploadedDoc)
        {
          string envelopeID = uploadedDoc.cicpackageid;
          // The poll updates stored statuses and checks finished documents in, and it leaves the
          // worker on the session's own credentials.
          this.AttemptDownload();
          if (uploadedDoc.cicdocstatus == 5)  // if draft envelope, get senderToken else get RecToken
          {
            token = this.GetSenderToken(envelopeID);
          }
          else
          {
            token = this.GetCorrectToken(envelopeID);
          }
        }
        else
        {
          this.errorMessage = Strings.GetString("STR_DS_NOTUPLOADED");
        }

        return token;
      }

      /// <summary>
      /// GetSenderToken - loads a sender token for the envelope that represents the envelopeID parameter
      /// </summary>
      /// <param name="_envelopeID"></param>
      /// <returns></returns>
      public string GetSenderToken(string _envelopeID, string redirectUrl = "")
      {
        // redirectUrl defaults to empty and is passed to the worker unchanged.
        string token = string.Empty;

        CICConfigSettings credentials = CICDataAccessRegistry.Instance.GetService().Create(_session).GetDSCredentials((long)AuthMethod.OBSys_DSA);

        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          return String.Empty;
        }

        try
        {
          token = this.docuSignWorker.GetSenderToken(_envelopeID, redirectUrl);
        }
        catch (Exception ex)
        {
          Meldanix.Logging.ErrorViewerWriter.Write(ex);
          this.errorMessage = ex.Message;
          this.error = ErrorCodeDocuSignJob.SENDERTOKEN_FAILED;
        }

        // A blank token counts as failure even when no exception was thrown.
        if (string.IsNullOrWhiteSpace(token))
        {
          this.error = ErrorCodeDocuSignJob.SENDERTOKEN_FAILED;
      }

        return token;
      }

      /// <summary>
      /// GetHistoryToken - This depricates the old tokenType parameter version.
      /// </summary>
      /// <param name="docID">DocID of the document to get the token for.  The envelope is then 
      /// detrmined by looking up the envelope that the Document is in.  The method then calls
      /// the appropriate web service to generate or get the history token for that envelope.
      /// </param>
      public string GetHistoryToken(long docID)
      {
        // The poll runs before the lookup, so the status tested below is the one stored after this
        // poll.
        this.AttemptDownload();
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(_session);
        CICItemXPackage uploadedDoc = da.GetUploadedItem(docID);
        string historyToken = string.Empty;

        if (null != uploadedDoc)
        {
          string envelopeID = uploadedDoc.cicpackageid;

          // envelopes with status code "Draft" are viewed with a sender token

          if (uploadedDoc.cicdocstatus == 5)
          {
            // Marks that the returned token is a sender token for a draft, which callers read
            // through TokenIsForDraft.
            this.drafttoken = true;
          try
          {
              historyToken = this.GetSenderToken(envelopeID);
          }
          catch (Exception ex)
          {
            Meldanix.Logging.ErrorViewerWriter.Write(ex);
            this.errorMessage = ex.Message;
            this.error = ErrorCodeDocuSignJob.SENDERTOKEN_FAILED;
            return String.Empty;
            }
          }
          else
          {
            // Non-draft envelopes need credentials and get a history token; a worker failure is
            // reported as SENDERTOKEN_FAILED with an empty string.
            CICConfigSettings credentials = da.GetDSCredentials((long)AuthMethod.OBSys_DSA);  // AuthType =2

            if (null == credentials)
            {
              this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
              this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
              return string.Empty;
            }

            try
            {
              historyToken = this.docuSignWorker.GetHistoryToken(envelopeID);
            }
            catch (Exception ex)
            {
              Meldanix.Logging.ErrorViewerWriter.Write(ex);
              this.errorMessage = ex.Message;
              this.error = ErrorCodeDocuSignJob.SENDERTOKEN_FAILED;
              return String.Empty;
        }
      }
        }
            else 
        {
          // A document that was never uploaded leaves the token empty and sets only the message.
          this.errorMessage = Strings.GetString("STR_DS_NOTUPLOADED");
        }

        return historyToken;
    }

      ///<param name="_emailSubjectLine">The email subject line for the envelope to be sent.</param>
      ///<param name="_emailBody">The email body for the envelope to be sent.</param>
      ///<param name="ID">An output parameter to the envelope status id of the envelope</param>
      ///<param name="fromWorkflow">Was the envelope started by a workflow action?</param>
      ///<returns>Returns the success or failure of an attempt to upload documents to DocuSign.</returns>
      public bool UploadWithCustomEmail(string _emailSubjectLine, string _emailBody, ref string ID, bool fromWorkflow = false)
      {
        // Subject and body are kept on the instance because uploadWithoutDocuSignTemplate reads
        // them from the fields.
        this.emailSubjectLine = _emailSubjectLine;
        this.emailBody = _emailBody;

        bool success = false;

        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);
        CICConfigSettings credentials = da.GetDSCredentials((long)AuthMethod.OBSys_DSA);  // AuthType =2

        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          ErrorViewerWriter.WriteMessage(this.errorMessage);
          return success;
        }
        List<DocTemplatePair> IDmap = new List<DocTemplatePair>();

        // The template path runs only with a configured template keyword type and when no document
        // already has a row with a status other than 7.
        if (credentials.templatekeytypenum > 0 && !HaveDocsBeenUploaded(da))
        {
          List<EnvelopeTemplateGeneric> templateList;

          templateList = this.getDocuSignTemplateList(this._itemList, credentials, out IDmap);

          if (null != templateList)
          {
            // First attempt: send with recipients filled from document keywords; on success the
            // new envelope ID is returned through ID.
            bool test = buildTemplateEnvelopeFromOnBaseConfig(IDmap, ref templateList);
            if (test)
            {
              ID = this.envelopeID;
              return test;
            }

            // Otherwise each template becomes a server-side template reference with sequence 1, 2,
            // 3 and so on, whose roles come from that template's recipients, and the recipients of
            // every template are gathered into one list.
            EnvelopeRecipientGenericList allRecipients = new EnvelopeRecipientGenericList();
            List<EnvelopeTemplateGeneric> templateRefences = new List<EnvelopeTemplateGeneric>();
            int templateNum = 1;
            foreach (EnvelopeTemplateGeneric template in templateList)
            {
              EnvelopeTemplateGeneric templateReference = new EnvelopeTemplateGeneric();
              templateReference.TemplateID = template.TemplateID;
              templateReference.TemplateLocation = TemplateLocationCodeGeneric.Server;
              templateReference.Sequence = templateNum.ToString();

              List<EnvelopeTemplateRoleGeneric> templateRoles = new List<EnvelopeTemplateRoleGeneric>();

              foreach (EnvelopeRecipientGeneric recipient in template.Envelope.Recipients)
              {
                allRecipients.Add(recipient);
                EnvelopeTemplateRoleGeneric templateRole = new EnvelopeTemplateRoleGeneric();
                templateRole.RecipientID = recipient.ID;
                templateRole.RoleName = recipient.RoleName;
                templateRoles.Add(templateRole);
              }
              templateReference.EnvelopeTemplateRoleGenericList = templateRoles;

              templateNum++;
              templateRefences.Add(templateReference);
            }
            // UploadWithTemplateFromWorkflow attaches the repository documents to the references
            // and sends the envelope.
            success = this.UploadWithTemplateFromWorkflow(templateRefences, allRecipients);
            if (success)
            {
              ID = this.envelopeID;
              this.updateEnvelopeIDKeyword(this.envelopeID);
              return success;
            }
          }
        }

        // With no template configuration, or when both template attempts failed, the plain upload
        // runs; ID receives the envelopeID field whether or not it succeeded.
        success = this.uploadWithoutDocuSignTemplate(fromWorkflow);
        ID = envelopeID;
        if (success)
        {
          this.updateEnvelopeIDKeyword(this.envelopeID);
        }
        return success;
      }

      /// <summary>
      /// uploadWithoutDocuSignTemplate - modified 5-7-12 - uploads an envelope without using a template, but looks for keyword information
      /// on each Document to generate the recipient lists.
      /// </summary>
      /// <param name="fromWorkflow"></param>
      /// <returns></returns>
      private bool uploadWithoutDocuSignTemplate(bool fromWorkflow = false)
      {
        // Builds a plain envelope from the job's documents with tabs taken from configured
        // signature positions and signers from keywords or the caller's list, then creates or
        // sends it.
        bool success = false;
        DocuSignService.DocuSignWS.Envelope envelope = new DocuSignService.DocuSignWS.Envelope();
        DocumentDataProvider doi = new DocumentDataProvider(this._session);
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);
        CICConfigSettings credentials = da.GetDSCredentials((long)AuthMethod.OBSys_DSA);  // AuthType =2

        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          return success;
        }

        // One slot per job document; slots are filled in list order as eligible documents are
        // added.
        envelope.Documents = new DocuSignService.DocuSignWS.Document[this._itemList.Count];
        ErrorCodeDocuSignJob signerError = this.GetSigners();

        // No signers on a workflow call that is not a draft stops the upload with NOSIGNERS; any
        // other call without signers becomes a draft, so recipients can be added later in the
        // sender view.
        if (signerError == ErrorCodeDocuSignJob.NOSIGNERS && fromWorkflow != false && this.uploadAsDraft != true)
        {
          this.error = signerError;
        }
        else if (signerError == ErrorCodeDocuSignJob.NOSIGNERS)
        {
          this.uploadAsDraft = true;
        }

        // Requires error to still be SUCCESS, so a failure left by GetSigners or an earlier call
        // stops the upload here.
        if ((null != credentials) && this.error == ErrorCodeDocuSignJob.SUCCESS)
        {
          int docNum = 0;
          foreach (Document doc in this._itemList)
          {
            CICItemXPackage newUpload = da.GetUploadedItem(doc.ID);

            // A document is eligible when it has no row or its last status is 7 or 999, the values
            // updateStatuses stores for Voided and Purged.
            if ((null == newUpload) || (newUpload.cicdocstatus == 7) || (newUpload.cicdocstatus == 999))
            {
              CICDocTypeConfig docType = da.GetCICDocTypeConfig(doc.DocumentType.ID);

              envelope.Documents[docNum] = this.GetDocumentBytesLegacy(doc);

              // Tabs for this document are appended to the envelope's tab array; for a first
              // document with 2 tabs and a second with 3, the envelope ends with 5.
              DocuSignService.DocuSignWS.Tab[] tabs = this.AddSignatures(envelope, doc.DocumentType.ID, doc.ID);

              if (envelope.Tabs == null)
              {
                envelope.Tabs = new DocuSignService.DocuSignWS.Tab[tabs.GetLength(0)];
                tabs.CopyTo(envelope.Tabs, 0);
              }
              else
              {
                Tab[] temptabs = new DocuSignService.DocuSignWS.Tab[envelope.Tabs.GetLength(0) + tabs.GetLength(0)];
                envelope.Tabs.CopyTo(temptabs, 0);
                tabs.CopyTo(temptabs, envelope.Tabs.GetLength(0));
                envelope.Tabs = temptabs;
              }
              docNum++;
            }
            else
            {
              // One document already in an active envelope marks ALREADYUPLOADED; the loop still
              // finishes but nothing is sent.
              this.error = ErrorCodeDocuSignJob.ALREADYUPLOADED;
            }
          }

          if (this.error == ErrorCodeDocuSignJob.SUCCESS)
          {
            this.AddSigners(envelope);
            envelope.AccountId = credentials.dsaccountid;
            // A draft without custom text leaves subject and blurb unset, so only a sent envelope
            // gets the default wording.
            if (emailSubjectLine != string.Empty)
            {
              envelope.Subject = this.emailSubjectLine;
            }
            else if(this.uploadAsDraft == false)
            {
              envelope.Subject = "Documents are ready for your signature";
            }
            if (emailBody != string.Empty)
            {
              envelope.EmailBlurb = this.emailBody;
            }
            else if (this.uploadAsDraft == false)
            {
              envelope.EmailBlurb = "Documents are awaiting your signature.";
            }
            // Notification uses the account defaults, and the envelope's own expiration is turned
            // off.
            envelope.Notification = new DocuSignService.DocuSignWS.Notification();
            envelope.Notification.Expirations = new DocuSignService.DocuSignWS.Expirations();
            envelope.Notification.UseAccountDefaults = true;
            envelope.Notification.UseAccountDefaultsSpecified = true;

            envelope.Notification.Expirations.ExpireEnabled = false;
            envelope.EnableWetSign = false;
            EnvelopeStatusGeneric envelopeStatus = null;
            // Documents are checked out before the send so they stay locked while out for signing;
            // if any checkout fails, none stay checked out and CHECKOUT_FAILED is set.
            if (this.checkOutDocuments())
            {
              using (DocuSignService.ServiceWrapper ws = new DocuSignService.ServiceWrapper())
              {
                ws.UserName = credentials.cicloginemail;
                ws.Password = credentials.cicloginpassword;
                ws.IntegratorKey = Meldanix.Core.HostedSigning.Services.DocuSignWorker.IntegratorKey;
                if (credentials.flags.IsFlagSet(DSFlags.SendOnBehalf) && this._session.User.EmailAddress.Length > 0)
                {
                  ws.SendOnBehalfOfEmail = this._session.User.EmailAddress;
                }
                if (credentials.cicurl.Length > 0)
                {
                  ws.Url = credentials.cicurl;
                }

                try
                {
                  DocuSignService.DocuSignWS.EnvelopeStatus temp = null;
                  // A draft is only created; otherwise the envelope is created and sent in one
                  // request.
                  if (this.uploadAsDraft)
                  {
                    temp = ws.CreateEnvelope(envelope);
                  }
                  else
                  {
                    temp = ws.CreateAndSendEnvelope(envelope);
                  }
                  envelopeStatus = new EnvelopeStatusGeneric(temp);
                }
                catch (Exception ex)
                {
                  Meldanix.Logging.ErrorViewerWriter.Write(ex);
                  this.error = ErrorCodeDocuSignJob.UPLOADFAILED;
                  this.errorMessage = ex.Message;
                  // A failed request releases the checkouts taken above before returning false.
                  this.undoCheckouts();
                  return success;
                }
                // Accepted results are Sent, or Created when a draft was asked for; anything else
                // marks UPLOADFAILED.
                if ((envelopeStatus != null && envelopeStatus.DocuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Sent) || (this.uploadAsDraft && (envelopeStatus.DocuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Created)))
                {
                  this.envelopeID = envelopeStatus.EnvelopeId;
                  // LogEnvelope records the envelope and clears acquiredCheckouts, so the
                  // documents stay checked out; the envelope ID keyword is written only when
                  // logging succeeded.
                  if (this.LogEnvelope(envelopeStatus) == ErrorCodeDocuSignJob.SUCCESS)
                  {
                    success = true;
                    this.updateEnvelopeIDKeyword(envelopeStatus.EnvelopeId);
                  }
                }
                else
                {
                  this.error = ErrorCodeDocuSignJob.UPLOADFAILED;
                  success = false;
                }
              }
            }
            else
            {
              this.error = ErrorCodeDocuSignJob.CHECKOUT_FAILED;
              success = false;
            }
          }
        }
        return success;
      }

      /// <summary>
      /// This method will start the upload process with templates.  A list of recipients is expected.  The method will
      /// determine the templates the upload requires, (for the paramater recipient list), build an Envelope with the template info,
      /// and documents, and then attempt to upload the envelope to DocuSign.  If the method returns a SUCCESS error code
      /// another method should be called via the DocuSignViwer control for recipients to fill out the signature/Sign and Init
      /// info in the template that they have signatures in.
      /// </summary>
      /// <param name="recipients">An Element list with the appropriate values set for 
      /// 'template', 'num', 'docid','rolename', 'name', 'email', 'id', 'order', and 'type'
      /// </param>
      /// <returns>Success if the method uploads the envelope successfully, otherwise, returns
      /// an error based upon ErrorCodeDocuSignJob
      /// </returns>
      public bool UploadWithTemplate(ElementList recipients)
            {
        bool success = false;

        // An empty recipient list returns false without setting error.
        if (recipients.Count > 0)
        {
          if (null == this.getDocuSignCredentials())
          {
            this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
            this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
            return success;
          }

          EnvelopeRecipientGenericList allRecipients = new EnvelopeRecipientGenericList();
          List<EnvelopeTemplateGeneric> templateRefences = new List<EnvelopeTemplateGeneric>();

          EnvelopeTemplateGeneric templateReference = null;

          IEnvelopeStatusGeneric env = null;
          string templateID = string.Empty;

          // template num is used to identify the recipient first order value for the template
          long htk = -1;
          long lastdocid = -1;

          int templateNum = 1;
          foreach (Element e in recipients)
          {
            templateID = Convert.ToString(e["template"]);
            Convert.ToInt16(e["num"]);
            htk = Convert.ToInt64(e["docid"]);

            if (null == templateReference)
            {
              templateReference = new EnvelopeTemplateGeneric();
              DocumentGenericList docs = new DocumentGenericList();
              // The template's document is replaced by the repository file found in the job's item
              // list by docid, keeping the template document ID from templatedocid.
              DocumentGeneric document = this.getDocumentBytes(this._itemList.Find(htk), Convert.ToString(e["templatedocid"]));
              docs.Add(document);
              templateReference.Envelope = new EnvelopeGeneric(allRecipients, docs);
              templateReference.TemplateID = templateID;
              templateReference.Sequence = templateNum.ToString();
              lastdocid = htk;
            }
            else if (htk != lastdocid)
            {
              templateNum++;
              templateRefences.Add(templateReference);
              templateReference = new EnvelopeTemplateGeneric();
              DocumentGenericList docs = new DocumentGenericList();
              DocumentGeneric document = this.getDocumentBytes(this._itemList.Find(htk), Convert.ToString(e["templatedocid"]));
              docs.Add(document);
              templateReference.Envelope = new EnvelopeGeneric(allRecipients, docs);
              templateReference.TemplateID = templateID;
              templateReference.Sequence = templateNum.ToString();
              lastdocid = htk;
            }

            EnvelopeRecipientGeneric recipient = new EnvelopeRecipientGeneric();
            recipient.RoleName = Convert.ToString(e["rolename"]);
            recipient.SignerName = Convert.ToString(e["name"]);
            recipient.Email = Convert.ToString(e["email"]);
            recipient.ID = Convert.ToString(e["id"]);
            // RoutingOrderSpecified is set only for a positive order, so an order of 0 is not
            // sent.
            recipient.RoutingOrder = Convert.ToUInt16(e["order"]);
            recipient.Type = Convert.ToUInt16(e["type"]);
            if (recipient.RoutingOrder > 0)
            {
              recipient.RoutingOrderSpecified = true;
            }
            recipient.UserName = recipient.SignerName;
            allRecipients.Add(recipient);
          }

          // The reference still open when the loop ends is added here, as the loop adds one only
          // when a new docid begins.
          templateRefences.Add(templateReference);

          if (this.error == ErrorCodeDocuSignJob.SUCCESS)
          {
            if (this.checkOutDocuments())
            {

              try
              {
                // A send exception releases the checkouts and is rethrown to the caller.
                env = this.docuSignWorker.DoTemplateSend(templateRefences, allRecipients, false);
              }
              catch
              {
                this.undoCheckouts();
                throw;
              }

              // Created and Sent count as success and are logged; any other status releases the
              // checkouts and returns false.
              if (env.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Created && env.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Sent)
              {
                success = false;
                this.undoCheckouts();
              }
              else
              {
                success = true;
                this.LogEnvelope(env);
              }
            }
            else
            {
              this.error = ErrorCodeDocuSignJob.CHECKOUT_FAILED;
              this.errorMessage = Strings.GetString("STR_DS_CHECKOUT_FAILED");
            }
          }
        }
        return success;
      }
      #endregion

      #region total old stuff - could be deprecated

      private void initialize(bool uploadAsDraft)
      {
        // A null session fails here, before anything else is built.
        Guard.VerifyArgumentNotNull(this._session, null);

        this.docuSignConfigSData = new DocuSignConfigSData(this._session);

        // Soap2 is used unless the DocusSignSOAP1 app setting exists at all; any value, even an
        // empty one, selects Soap1.
        DocuSignWorkerType workerType = DocuSignWorkerType.Soap2;
        if (ConfigurationManager.AppSettings["DocusSignSOAP1"] != null)
        {
          workerType = DocuSignWorkerType.Soap1;
        }

        this.uploadAsDraft = uploadAsDraft;

        // getDocuSignCredentials sets NO_CREDENTIALS and logs when nothing is configured, so a
        // constructed job can already carry that error.
        CICConfigSettings credentials = this.getDocuSignCredentials();
        string redirectEmail = string.Empty;
        string url = string.Empty;

        if (null != credentials)
        {
          if (credentials.flags.IsFlagSet(DSFlags.SendOnBehalf) && this._session.User.EmailAddress.Length > 0)
          {
            redirectEmail = this._session.User.EmailAddress;
          }
          if (credentials.cicurl.Length > 0)
          {
            url = credentials.cicurl;
          }

          // Importer settings are loaded only when credentials exist; updateEnvelopeIDKeyword
          // later reads this field.
          this.importerSettings = this.getDSImporterSettings(credentials.authmethod);

          this.docuSignWorker = new DocuSignWorker(workerType, credentials.cicloginemail, credentials.cicloginpassword, redirectEmail, credentials.dsaccountid, url);
        }
        else
        {
          // A super user gets a worker with blank credentials because AttemptDownload overrides
          // them with each credential set it polls.
          if (_session.User.IsSuperUser)
          {
            TraceLogWriter.Write(@"No DocuSign credentials for current user's Institution. Initializing DocuSign work with blank credentials as an Institutional Super-User.");
            this.docuSignWorker = new DocuSignWorker(workerType, string.Empty, string.Empty, string.Empty, string.Empty, null);
          }

          else
          {
            // Other users without credentials only get a logged message naming their institution,
            // and the worker stays unassigned.
            ErrorViewerWriter.WriteMessage(Strings.GetString("STR_DS_INITIALIZE_CREDENTIALS_ERROR", _session.User.InstitutionID));
          }
        }
      }

      /// <summary>
      /// Persistently checks out every job document as a DocuSign checkout and returns true only
      /// when all of them succeeded.
      /// </summary>
      private bool checkOutDocuments()
      {
        bool result = false;

        if (this._itemList == null || this._itemList.Count == 0)
        {
          return false;
        }

        DocumentDataAccess docDataAccess = new DocumentDataAccess(this._session);
        CheckOutItemPersistentList alreadyCheckedOut = docDataAccess.GetCheckedOutItems(this._itemList);

        // If any job document is already checked out, each is reported and nothing is checked out;
        // errorMessage ends up naming the last one.
        if (null != alreadyCheckedOut && alreadyCheckedOut.Count > 0)
        {
          foreach (CheckOutItemPersistent aco in alreadyCheckedOut)
          {
            this.errorMessage = Strings.GetString("STR_DS_ALREADYCHECKEDOUT", aco.Document.NameLocalized);
            ErrorViewerWriter.WriteMessage(this.errorMessage);
          }
          return false;
        }

        // The overrides let documents be checked out persistently even when their document type
        // does not allow it or the user lacks the open privilege.
        using (_session.Security.OverrideDocumentTypeAllowPersistentCheckoutConfiguration())
        {
        using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OpenDocument))
          {
          CheckOutItemPersistent co;
            foreach (Document doc in this._itemList)
            {

            // The loop stops at the first failure; checkouts taken so far are then undone. With
            // three documents where the second fails, the first is released and false is returned.
            if (!CheckOutItemPersistent.TryCheckOut(_session, doc.ID, Strings.GetString("STR_DS_CHECKOUT_COMMENT"), out co, CheckOutItemPersistent.CheckOutItemType.DocuSign))
            {
              result = false;
              this.errorMessage = Strings.GetString("STR_DS_FAILED_CHECKOUT_DOC", doc.NameLocalized);
              break;
              }
              else
                {
                this.acquiredCheckouts.Add(co);
                result = true;
              }
            }

            if (!result)
            {
              this.undoCheckouts();
            }
          }
        }
        return result;
      }

      /// <summary>
      /// Undoes every checkout still held and empties the list, so a second call does nothing.
      /// </summary>
      private void undoCheckouts()
      {
        foreach (CheckOutItemPersistent co in this.acquiredCheckouts)
        {
          co.Undo();
        }

        this.acquiredCheckouts.Clear();
      }

      /// <summary>
      /// Checks in whatever persistent checkout the document has, without testing its type as
      /// UndoDocuSignCheckout does; false means none was found.
      /// </summary>
      private bool CheckInDocument(Document doc)
      {
        bool result = false;
        using (_session.Security.OverrideDocumentTypeAllowPersistentCheckoutConfiguration())
        {
        CheckOutItemPersistent co;
        if (CheckOutItemPersistent.TryGetCheckOutItem(_session, doc, out co))
        {
          using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.WorkflowResumeWorkflow))
          {
            co.CheckIn(Strings.GetString("STR_DS_CHECKIN_COMMENT"));
          }
          result = true;
        }
        }
        return result;
      }

      /// <summary>
      /// Writes the envelope ID as a keyword on every job document and returns false if any store
      /// fails; with no keyword type configured it does nothing and returns true.
      /// </summary>
      private bool updateEnvelopeIDKeyword(string envelopeID)
      {
        bool success = true;


        if (importerSettings.keytypenum > 0)
        {
          KeywordType kt = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(importerSettings.keytypenum);

          if (kt == null)
          {
            // An unknown keyword type throws instead of returning false.
            throw new Exception(string.Format("Invalid Keyword Type ID: {0}", importerSettings.keytypenum));
          }
          // An envelope ID is text, so only alphanumeric keyword types can hold it; any other kind
          // logs a message and returns false.
          if (!kt.IsAlphanumericKind)
          {
            ErrorViewerWriter.WriteMessage(string.Format("Envelope created successfully but failed to store Envelope ID in non-alphanumeric Keyword Type: {0}", kt.NameLocalized));
            return false;
          }

          Meldanix.Common.Core.Keywords.Keyword onBaseKeyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(this._session, kt);
          onBaseKeyword.SetLocalizedString(envelopeID);

          // One keyword object is added to each document; a failed store marks false but the
          // remaining documents are still processed.
          foreach (Document doc in this._itemList)
          {
            doc.AddKeyword(onBaseKeyword);
            if (!doc.StoreKeywords())
            {
              success = false;
            }
          }
        }

        return success;
      }

      private DocuSignService.DocuSignWS.Document GetDocumentBytes(long itemnum)
      {
        // Returns null for an item number that is not in the job's document list.
        Document document = this._itemList.Find(itemnum);

        if (document != null)
        {
          return this.GetDocumentBytesLegacy(document);
        }

        return null;
      }

      /// <summary>
      /// Builds the template-send form of a document: the template's document ID, the repository ID
      /// as handle and the file bytes.
      /// </summary>
      private DocumentGeneric getDocumentBytes(Document document, string docIDFromTemplate)
      {
        DocumentDataProvider doi = new DocumentDataProvider(this._session);
        DocumentGeneric myDoc = new DocumentGeneric(docIDFromTemplate);

        // filterExternalDocuments matches on this handle to tell the job's documents apart from
        // ones added elsewhere.
        myDoc.OnBaseDocHandle = document.ID.ToString();
        // The name is cut to 80 characters before " (id)" is appended, so AttemptDownload can
        // parse the ID back from the last bracket pair. For a 100-character name and ID 1234, the
        // first 80 characters plus " (1234)" are sent.
        if (document.Name.Length <= 80)
        {
          myDoc.Name = document.Name + " (" + document.ID.ToString() + ")";
        }
        else
      {
          myDoc.Name = document.Name.Substring(0, 80) + " (" + document.ID.ToString() + ")";
        }

        PageData document2 = null;
        RenditionList renditions = new RenditionList();
        // get all renditions of the document that this client has privilege to see.
        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { 
                            DocumentPrivilege.ViewFileData, DocumentPrivilege.EditFileData}))
        {
          renditions = document.GetRenditions();
        }
        // and get the rendition for the
        //   latest revision of the document.
        Rendition editableRendition;
        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { 
                            DocumentPrivilege.ViewFileData, DocumentPrivilege.EditFileData}))
        {
          editableRendition = document.DefaultRenditionOfLatestRevision;
        }

        // The default rendition of the latest revision is used unless a rendition of file type 16
        // exists; when several exist, the last one listed wins.
        foreach (Rendition rendition in renditions)
        {
          if (rendition.FileType == FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16))
          {
            editableRendition = rendition;
          }
        }

        document2 =
          doi.GetDocument(editableRendition, ContentType.AutoDetect);

        // The buffer is sized by the stream's Length, and the using block disposes the stream
        // after the read.
        byte[] bytes = new byte[document2.Stream.Length];
        using (Stream documentStream = document2.Stream)
        {
          documentStream.Read(bytes, 0, (int)bytes.Length);
        }

        myDoc.DocumentBytes = bytes;
        myDoc.FileExtension = document2.GeneralProperties.Extension;

        return myDoc;
      }

      /// <summary>
      /// Same rendition and name handling as getDocumentBytes, but for the plain envelope: the
      /// repository ID becomes the document ID that AddSignatures writes into each tab's
      /// DocumentID.
      /// </summary>
      private DocuSignService.DocuSignWS.Document GetDocumentBytesLegacy(Document document)
      {
        DocumentDataProvider doi = new DocumentDataProvider(this._session);
        DocuSignService.DocuSignWS.Document myDoc = new DocuSignService.DocuSignWS.Document();

        myDoc.ID = document.ID.ToString();
        if (document.Name.Length <= 80)
        {
          myDoc.Name = document.Name + " (" + document.ID.ToString() + ")";
        }
        else
        {
          myDoc.Name = document.Name.Substring(0, 80) + " (" + document.ID.ToString() + ")";
        }

        PageData document2 = null;
        RenditionList renditions = new RenditionList();
        // get all renditions of the document that this client has privilege to see.
        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { 
                            DocumentPrivilege.ViewFileData, DocumentPrivilege.EditFileData}))
        {
          renditions = document.GetRenditions();
        }
        // and get the rendition for the
        //   latest revision of the document.
        Rendition editableRendition;
        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { 
                            DocumentPrivilege.ViewFileData, DocumentPrivilege.EditFileData}))
        {
          editableRendition = document.DefaultRenditionOfLatestRevision;
        }

        foreach (Rendition rendition in renditions)
        {
          if (rendition.FileType == FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(16))
          {
            editableRendition = rendition;
        }
        }

        document2 =
          doi.GetDocument(editableRendition, ContentType.AutoDetect);

        byte[] bytes = new byte[document2.Stream.Length];
        using (Stream documentStream = document2.Stream)
        {
          documentStream.Read(bytes, 0, (int)bytes.Length);
        }

        myDoc.PDFBytes = bytes;
        myDoc.FileExtension = document2.GeneralProperties.Extension;

        // One document field named OnBaseDocID carries the repository ID with the document.
        myDoc.DocumentFields = new DocuSignService.DocuSignWS.DocumentField[1];

        // Document Field 0
        DocumentField docfld0 = new DocumentField();
        docfld0.Name = "OnBaseDocID";
        docfld0.Value = document.ID.ToString();
        myDoc.DocumentFields[0] = docfld0;

        return myDoc;
      }

      /// <summary>
      /// Returns the template whose ID equals, ignoring case, the first keyword value of the given
      /// type on the document; no keyword type, no keyword or no match all return null.
      /// </summary>
      private DocuSignService.DocuSignWS.EnvelopeTemplate GetTemplate(Document document, EnvelopeTemplate[] TemplateList, long keytypenum)
      {
        KeywordType kt = null;
        Meldanix.Common.Core.Keywords.Keyword onBaseKeyword = null;

        string keywordstring = string.Empty;

        kt = KeywordType.FromID(_session.DataSourceName, keytypenum);
        if (kt != null)
        {
          onBaseKeyword = document.GetKeywordsOfType(kt).FirstOrDefault();
        }

        if (onBaseKeyword != null)
        {
          keywordstring = onBaseKeyword.RawValue.ToString();
        }

        if (keywordstring != string.Empty)
        {
          foreach (DocuSignService.DocuSignWS.EnvelopeTemplate t in TemplateList)
          {
            if (t.EnvelopeTemplateDefinition.TemplateID.ToUpper() == keywordstring.ToUpper())
            {
              return t;
            }
          }
          return null;
        }
        return null;
      }

      /// <summary>
      /// Besides returning the credentials, a missing configuration sets NO_CREDENTIALS, sets the
      /// message and logs it, so every caller shares that effect.
      /// </summary>
      private CICConfigSettings getDocuSignCredentials()
      {
        ICICDataAccess cicData = CICDataAccessRegistry.Instance.GetService().Create(_session);

        CICConfigSettings credentials = cicData.GetDSCredentials((long)AuthMethod.OBSys_DSA);  // AuthType =2

        if (null == credentials)
        {
          this.error = ErrorCodeDocuSignJob.NO_CREDENTIALS;
          this.errorMessage = Strings.GetString("STR_DS_NOCREDS");
          ErrorViewerWriter.WriteMessage(this.errorMessage);
        }
        return credentials;
      }

      private DSImporterSettings getDSImporterSettings(long institution)
      {
        ICICDataAccess cicData = CICDataAccessRegistry.Instance.GetService().Create(_session);

        return cicData.GetDSImporterSettings(institution);
      }

      /// <summary>
      /// Returns true if any job document is in an envelope that blocks a new upload. Only the
      /// first blocking row acts: for rows [CREATED, COMPLETED] a sender token is fetched and
      /// drafttoken set, and ALREADYUPLOADED is not set.
      /// </summary>
      private bool doesPackageListContainErrors(CICItemXPackageList packageList, ref string senderToken)
      {
        Guard.VerifyArgumentNotNull(packageList, "packageList");

        bool result = false;
        // senderToken is cleared first, so a caller's earlier value never survives this call.
        senderToken = string.Empty;

        foreach(CICItemXPackage package in packageList)
        {
          switch (package.cicdocstatus)
          {
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_CREATED:
              if (!result)
              {
                result = true;
                // A draft envelope is reopened through its sender token instead of being uploaded
                // again.
                senderToken = GetSenderToken(package.cicpackageid);
                this.drafttoken = true;
              }
              break;
            case (int)DocuSignConfigSData.eCICPackageStatus.CIC_NEW:
            case (int)DocuSignConfigSData.eCICPackageStatus.CIC_COMPLETED:
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_NEW:
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED:
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_DECLINED:
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_DELETED:
            // Any status not listed, and every listed one except draft, voided and purged, counts
            // as already uploaded, with the message naming that document.
            default:
            {
              if (!result)
              {
                result = true;
                this.error = ErrorCodeDocuSignJob.ALREADYUPLOADED;
                this.errorMessage = Strings.GetString("STR_DS_DOCUMENT_ALREADYUPLOADED", package.DocumentName);
              }
              break;
            }
            // Voided and purged envelopes do not block, so their documents can be uploaded again.
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED:
            case (int)DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_PURGED:
              break;
          }
        }
        return result;
      }

      /// <summary>
      /// Collects the uploaded-item rows of the job's documents, skipping documents that have none.
      /// </summary>
      private CICItemXPackageList GetPackageList(DocumentList itemList)
      {
        CICItemXPackageList packageList = new CICItemXPackageList();
        ICICDataAccess cicData = CICDataAccessRegistry.Instance.GetService().Create(_session);
        CICItemXPackage uploadedItem = null;

        foreach (Document doc in _itemList)
        {
          uploadedItem = cicData.GetUploadedItem(doc.ID);
          if (null != uploadedItem)
          {
            packageList.Add(uploadedItem);
          }
        }

        return packageList;
      }

      /// <summary>
      /// Fills template recipients from document keywords, swaps each template's placeholder
      /// document for the repository file and sends the templates as one envelope, honoring the
      /// draft setting.
      /// </summary>
      private bool buildTemplateEnvelopeFromOnBaseConfig(List<DocTemplatePair> IDmap, ref List<EnvelopeTemplateGeneric> templateList)
      {
        IEnvelopeStatusGeneric envelopeStatus = null;
        bool success = false;
        EnvelopeRecipientGenericList allRecipients = new EnvelopeRecipientGenericList();

        ICICDataAccess cicData = CICDataAccessRegistry.Instance.GetService().Create(this._session);

        // for each TemplateID, pull the Role objects that need to be populated for that template
        // envelope construction, and populate the recipients found in that list that have alreay been
        // gathered (in task pane usage)

        foreach (DocTemplatePair pair in IDmap)
        {
          cicData.GetRolesForTemplate(pair.TemplateID.ToUpper());

          foreach (EnvelopeTemplateGeneric template in templateList)
          {
            // A template with no documents stops everything with TEMPLATE_NODOC before any
            // checkout; envelopeStatus is still null, so false is returned.
            if (template.Envelope.Documents == null)
            {
              this.errorMessage = Strings.GetString("STR_RC_DOCUSIGN_TEMPLATE_NO_DOC");
              ErrorViewerWriter.WriteMessage(this.errorMessage);

              this.error = ErrorCodeDocuSignJob.TEMPLATE_NODOC;
              return (null != envelopeStatus);
            }
            // The empty-handle test picks a template entry not yet filled, so two documents that
            // use the same template ID each fill a separate entry.
            if (template.TemplateID.ToUpper() == pair.TemplateID.ToUpper() && string.IsNullOrWhiteSpace(template.Envelope.Documents[0].OnBaseDocHandle))
            {
              this.populateTemplateRecipientsWithKeywords(template, pair.DocID, ref allRecipients);
              Document document = this._itemList.Find(pair.DocID);
              template.Envelope.Documents[0] = this.getDocumentBytes(document, template.Envelope.Documents[0].ID);
              break;
            }
         }
        }

        // A failed checkout returns false here without setting error; checkOutDocuments has
        // already set the message.
        if (this.checkOutDocuments())
        {
          try
          {
            envelopeStatus = this.docuSignWorker.DoTemplateSend(templateList, allRecipients, this.uploadAsDraft);

            if (envelopeStatus.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Created && envelopeStatus.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Sent)
            {
              success = false;
              this.undoCheckouts();
            }
            else
            {
              success = true;
              this.LogEnvelope(envelopeStatus);
              this.updateEnvelopeIDKeyword(envelopeStatus.EnvelopeId);
            }
          }
          catch (Exception e)
          {
            ErrorViewerWriter.WriteMessage(e.Message);
            this.undoCheckouts();
          }
        }
        return success;
      }

      /// <summary>
      /// For each role configured for the template, looks up the document's name and email
      /// keywords; both must exist, and then every template recipient with that role name, compared
      /// ignoring case, gets the name and email and is added to recipients. It returns true in
      /// every case.
      /// </summary>
      private bool populateTemplateRecipientsWithKeywords(EnvelopeTemplateGeneric template, long docID, ref EnvelopeRecipientGenericList recipients)
      {
        Document doc = this._itemList.Find(docID);
        KeywordType kt = null;
        Meldanix.Common.Core.Keywords.Keyword onBaseKeyword = null;
        KeywordType kt2 = null;
        Meldanix.Common.Core.Keywords.Keyword onBaseKeyword2 = null;

        string displayName = string.Empty;
        string email = string.Empty;

        var roleList = CICDataAccessRegistry.Instance.GetService().Create(this._session).GetRolesForTemplate(template.TemplateID.ToUpper());

        foreach (DSTemplateRole role in roleList)
        {
          kt = KeywordType.FromID(this._session.DataSourceName, role.namekeytypenum);
          kt2 = KeywordType.FromID(this._session.DataSourceName, role.emailkeytypenum);

          onBaseKeyword = doc.GetKeywordsOfType(kt).FirstOrDefault();
          onBaseKeyword2 = doc.GetKeywordsOfType(kt2).FirstOrDefault();

          if (onBaseKeyword != null && onBaseKeyword2 != null)
          {
            displayName = onBaseKeyword.RawValue.ToString();
            email = onBaseKeyword2.RawValue.ToString();
            foreach (EnvelopeRecipientGeneric recipient in template.Envelope.Recipients)
            {
              if (recipient.RoleName.ToUpper() == role.dsrolename.ToUpper())
              {
                recipient.UserName = displayName;
                recipient.Email = email;
                recipients.Add(recipient);
              }
            }
          }
        }
        return true;
      }

      /// <summary>
      /// Checks out the documents, sends the templates as a non-draft envelope and returns its
      /// status; a checkout failure returns null with CHECKOUT_FAILED, and a send exception
      /// releases the checkouts and is rethrown.
      /// </summary>
      private IEnvelopeStatusGeneric DoTemplateSend(List<EnvelopeTemplateGeneric> TemplateReferenceList, EnvelopeRecipientGenericList RecipientList)
      {
        IEnvelopeStatusGeneric result = null;

        if (this.checkOutDocuments())
        {
          try
          {
            result = this.docuSignWorker.DoTemplateSend(TemplateReferenceList, RecipientList, false);
          }
          catch
          {
            this.undoCheckouts();
            throw;
          }
        }
        else
        {
          this.error = ErrorCodeDocuSignJob.CHECKOUT_FAILED;
          this.errorMessage = Strings.GetString("STR_DS_CHECKOUT_FAILED");
        }
        return result;
      }

      /// <summary>
      /// Only status 7 is treated as free here; a row with any other status, 999 included, counts
      /// as uploaded and ends the search.
      /// </summary>
      private bool HaveDocsBeenUploaded(ICICDataAccess da)
      {
        bool envelopeExists = false;
        foreach (Document doc in this._itemList)
        {
          CICItemXPackage uploadedDoc = da.GetUploadedItem(doc.ID);
          if (uploadedDoc != null)
          {
            if (uploadedDoc.cicdocstatus != 7)
            {
              envelopeExists = true;
              break;
            }
          }
        }
        return envelopeExists;
      }

      /// <summary>
      /// Pairs each document with the template named by its template keyword and fetches those
      /// templates from DocuSign. A null result means a keyword mismatch or a failed request; an
      /// unknown keyword type throws ArgumentException.
      /// </summary>
      private List<EnvelopeTemplateGeneric> getDocuSignTemplateList(DocumentList docList, CICConfigSettings credentials, out List<DocTemplatePair> IDmap)
      {
        List<EnvelopeTemplateGeneric> result = null;
        // doctype settings
        KeywordType templateKeyType = KeywordType.FromID(_session.DataSourceName, credentials.templatekeytypenum);

        if (templateKeyType == null)
        {
          throw new ArgumentException("Invalid KeywordType specified");
        }

        IDmap = this.GetDocTemplatePairs(docList, templateKeyType);
        if (IDmap == null)
        {
          return result;
        }
 
        List<string> templateIds = new List<string>();

        foreach (DocTemplatePair pair in IDmap)
        {
          templateIds.Add(pair.TemplateID);
        }

        try
        {
          result = this.docuSignWorker.GetTemplateList(templateIds.ToArray());
        }
        catch (Exception e)
        {
          ErrorViewerWriter.Write(e);
          this.error = ErrorCodeDocuSignJob.UPLOADFAILED;
          this.errorMessage = e.Message;
        }
        return result;
      }

      /// <summary>
      /// All documents or none must carry the template keyword: with three documents of which two
      /// carry it, TEMPLATE_MISMATCH is set and null returned, while none yields an empty list. The
      /// first keyword value of each document is its template ID.
      /// </summary>
      private List<DocTemplatePair> GetDocTemplatePairs(DocumentList docList, KeywordType templateKeyType)
      {
        List<DocTemplatePair> pairList = new List<DocTemplatePair>();

        foreach (Document doc in docList)
        {
          Meldanix.Common.Core.Keywords.Keyword keyword = null;
          if (templateKeyType != null)
          {
            keyword = doc.GetKeywordsOfType(templateKeyType).FirstOrDefault();
          }

          if (keyword != null)
          {
            DocTemplatePair p;
            p.DocID = doc.ID;
            p.TemplateID = keyword.RawValue.ToString();
            pairList.Add(p);
          }
        }

        if (pairList.HasItems() && pairList.Count != docList.Count)
        {
          this.error = ErrorCodeDocuSignJob.TEMPLATE_MISMATCH;
          this.errorMessage = Strings.GetString("STR_DS_TEMPLATE_MISMATCH");
          ErrorViewerWriter.WriteMessage(this.errorMessage);
          return null;
        }
        else
        {
          return pairList;
        }
      }

      /// <summary>
      /// Attaches repository documents to the template references, sends them, and logs the
      /// envelope when a status other than Completed comes back; that same condition is the result.
      /// </summary>
      private bool UploadWithTemplateFromWorkflow(List<EnvelopeTemplateGeneric> TemplateReferenceList, EnvelopeRecipientGenericList AllRecipients)
      {
        IEnvelopeStatusGeneric env = null;
        // Credentials are read again for the template keyword type; the caller already confirmed
        // they exist.
        CICConfigSettings credentials = CICDataAccessRegistry.Instance.GetService().Create(this._session).GetDSCredentials((long)AuthMethod.OBSys_DSA);
        this.error = this.GetTemplateDocs(TemplateReferenceList, AllRecipients, credentials.templatekeytypenum);

        if (this.error == ErrorCodeDocuSignJob.SUCCESS)
        {
          env = this.DoTemplateSend(TemplateReferenceList, AllRecipients);
          if ((env != null) && (env.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Completed))
          {
            this.LogEnvelope(env);
          }
        }
        return (env != null) && (env.DocuSignEnvelopeStatusCode != DocuSignEnvelopeStatusCodes.Completed);
      }

      /// <summary>
      /// For each job document, the first template reference whose ID equals the document's
      /// template keyword, ignoring case, gets a new envelope holding that document and the shared
      /// recipient list. It returns SUCCESS in every case.
      /// </summary>
      private ErrorCodeDocuSignJob GetTemplateDocs(List<EnvelopeTemplateGeneric> TemplateReferenceList, EnvelopeRecipientGenericList allRecipients, long keytypenum)
      {
        ErrorCodeDocuSignJob result = ErrorCodeDocuSignJob.SUCCESS;

        // assumption that DocList will be filled.

        // get docs from Docreference list along with metadata used to find template, and create document object

        foreach (Document doc in _itemList)
        {
          KeywordType kt = null;
          Meldanix.Common.Core.Keywords.Keyword keyword = null;
          string keywordString = string.Empty;

          kt = KeywordType.FromID(this._session.DataSourceName, keytypenum);
          if (kt != null)
          {
            keyword = doc.GetKeywordsOfType(kt).FirstOrDefault();
          }
          if (keyword != null)
          {
            keywordString = keyword.RawValue.ToString();
          }
          foreach (EnvelopeTemplateGeneric template in TemplateReferenceList)
          {
            if (template.TemplateID.ToUpper() == keywordString.ToUpper())
            {
              DocumentGeneric myDoc = this.getDocumentBytes(doc, template.TemplateID);
              DocumentGenericList docList = new DocumentGenericList();
              docList.Add(myDoc);

              template.Envelope = new EnvelopeGeneric(allRecipients, docList);
              break;
            }
        }
      }
        return result;
      }

      /// <summary>
      /// Records a new envelope and its documents, and clears acquiredCheckouts so the checkouts
      /// taken for the upload stay in place.
      /// </summary>
      private ErrorCodeDocuSignJob LogEnvelope(IEnvelopeStatusGeneric envelopeStatus)
      {
        ErrorCodeDocuSignJob result = ErrorCodeDocuSignJob.SUCCESS;
        string testEnvelopeID = envelopeStatus.EnvelopeId;

        this.envelopeID = envelopeStatus.EnvelopeId;

        this.acquiredCheckouts.Clear();
        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(this._session);

        CICPackageHist envelope = new CICPackageHist();
        envelope.usernum = this._session.User.InstitutionID;

        // The package row gets 5 only when DocuSign already reports Completed, and 2 otherwise.
        if (envelopeStatus.DocuSignEnvelopeStatusCode == DocuSignEnvelopeStatusCodes.Completed)
        {
          envelope.cicpackagestatus = 5;
        }
        else
        {
          envelope.cicpackagestatus = 2;
        }
        envelope.cicpackageid = testEnvelopeID;
        // The expiry is three months after the data source time; AddMonths clamps the day, so an
        // upload on a month's last day ends on the last day of the target month.
        DateTime now = DataSource.GetDataSourceTime(this._session.DataSourceName);
        envelope.uploaddate = now;
        now = now.AddMonths(3);
        envelope.expdate = now;

        envelope.versionid = 2;

        // Item rows are written only after the package row was inserted; a failed insert sets
        // LOGFAILED and writes no item rows.
        if (da.Insert(envelope))
        {
          result = ErrorCodeDocuSignJob.SUCCESS;
          foreach (Document doc in _itemList)
          {
            CICItemXPackage cixp = new CICItemXPackage();
            cixp.itemnum = doc.ID;
            // Document status 5 marks a draft and 2 a sent envelope; the same values are tested by
            // doesPackageListContainErrors, GetModifyToken and GetHistoryToken.
            if (this.uploadAsDraft)
            {
              cixp.cicdocstatus = 5;
            }
            else
            {
              cixp.cicdocstatus = 2;
            }
            cixp.cicpackageid = testEnvelopeID;
            cixp.versionid = 2;
            // A document from a voided or purged envelope already has a row, which is updated
            // rather than inserted again.
            if (da.GetUploadedItem(doc.ID) != null)
            {
              da.UpdateDocStatus(cixp);
            }
            else
            {
              da.Insert(cixp);
            }
            Meldanix.Core.Audit.LogTransactionItem.UploadToDocuSign logJobUploadItem = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.UploadToDocuSign>(this._session);
            logJobUploadItem.Document = doc;
            logJobUploadItem.Save();
          }
        }
        else
        {
          result = ErrorCodeDocuSignJob.LOGFAILED;
          this.error = ErrorCodeDocuSignJob.LOGFAILED;
          this.errorMessage = Strings.GetString("STR_DS_LOGFAILED");
        }
        return result;
      }

      /// <summary>
      /// Turns packageSigners into envelope recipients, one per distinct name; a recipient whose
      /// name is empty is not copied and its slot is left null.
      /// </summary>
      private void AddSigners(DocuSignService.DocuSignWS.Envelope envelope)
      {
        List<Recipient> rlist = CreateRecipientList(packageSigners);
        envelope.Recipients = new Recipient[rlist.Count];

        for (int i = 0; i < rlist.Count; i++)
        {
          if (rlist[i].UserName.Length > 0)
          {
            envelope.Recipients[i] = rlist[i];
          }
        }
      }

      /// <summary>
      /// resend the Envelope notification email
      /// </summary>
      /// <param name="docID">ID of the document</param>
      /// <returns>true if succesfully resend the Envelope notification email, else return false</returns>
      public bool ResendEnvelopeNotifications(long docID)
      {
      bool result = false;
        CICItemXPackage pkg = CICDataAccessRegistry.Instance.GetService().Create(_session).GetUploadedItem(docID);

        if (null != pkg)
        {
          // Resend notification
          try
          {
            // Any exception is kept only as errorMessage; a false or failed result sets UNKNOWN.
            result = docuSignWorker.ResendEnvelopeNotification(pkg.cicpackageid);
          }
          catch (Exception ex)
          {
            this.errorMessage = ex.Message;
          }
          if (!result)
          {
            this.error = ErrorCodeDocuSignJob.UNKNOWN;
          }
        }
        else
        {
          this.errorMessage = Strings.GetString("STR_DS_NOTUPLOADED");
        }

        return result;
      }

      /// <summary>
      /// void a envelope for a given docID, which will also void all the related envelopes
      /// </summary>
      /// <param name="docID">ID of the document</param>
      /// <param name="_reason">reason to be void</param>
      /// <returns>true if the envelope has successfully finished. Else, return false.</returns>
      public bool VoidEnvelope(long docID, string _reason)
      {
        bool result = false;

        ICICDataAccess da = CICDataAccessRegistry.Instance.GetService().Create(_session);

        CICItemXPackage pkg = da.GetUploadedItem(docID);
        if (null != pkg)
        {
          string envelopeId = pkg.cicpackageid;
          try
          {
            // The void goes to DocuSign first; a failure or false result sets VOID_FAILED and
            // leaves the stored statuses unchanged.
            result = docuSignWorker.VoidEnvelope(envelopeId, _reason);
          }
          catch (Exception ex)
          {
            this.errorMessage = ex.Message;
          }

          if (!result)
          {
            this.error = ErrorCodeDocuSignJob.VOID_FAILED;
          }
          else
          {
            result = true;
            // On success the package and every item of the envelope receive status 7 and each
            // existing document is checked in, as updateStatuses does for a voided envelope.
            long curStatus = 7;
            CICPackageHist envelope = da.GetPackageHist(envelopeId);
            envelope.cicpackagestatus = curStatus;
            da.UpdatePackageStatus(envelope);

            foreach (CICItemXPackage curDoc in da.GetEnvelopeItems(envelopeId))
            {
              curDoc.cicdocstatus = curStatus;
              da.UpdateDocStatus(curDoc);

              if (curStatus == 7 ||
                  curStatus == 6 ||
                  curStatus == 4)
              {
                Document document = Document.FromID(this._session, curDoc.itemnum);
                if (null != document)
                {
                  CheckInDocument(document);
                }
              }
            }
          }
        }
        else
        {
          this.errorMessage = Strings.GetString("STR_DS_NOTUPLOADED");
        }
        return result;
      }

      private DocuSignService.DocuSignWS.Tab[] AddSignatures(DocuSignService.DocuSignWS.Envelope envelope, long itemtypenum, long itemnum)
      {
        // Builds one tab slot per signature configured for the document type; each slot goes to
        // the first signer whose keyword types include the configuration's name keyword type or
        // whose signature IDs include its signature number, and a slot with no such signer stays
        // null.
        this.documentSignatures = this.docuSignConfigSData.GetSignatures(itemtypenum);

        CICSigConfig sigconfig;

        DocuSignService.DocuSignWS.Tab[] tabs = new DocuSignService.DocuSignWS.Tab[documentSignatures.Count];

        for (int j = 0; j < documentSignatures.Count; j++)
        {
          sigconfig = (CICSigConfig)documentSignatures[j];

          for (int i = 0; i < this.packageSigners.Count; i++)
          {
            if (this.packageSigners[i].KeyTypes.Contains(sigconfig.cicnamekeytype) || this.packageSigners[i].SignatureIds.Contains(sigconfig.cicsignaturenum))
            {
              Tab signatureTab = new Tab();
              // RecipientID and DocumentID tie the tab to the recipient built in
              // CreateRecipientList and to the document ID set in GetDocumentBytesLegacy.
              signatureTab.RecipientID = this.packageSigners[i].id.ToString();
              signatureTab.DocumentID = itemnum.ToString();
              signatureTab.PageNumber = sigconfig.itempagenum.ToString();

              // inital location calculation
              long x = sigconfig.xpos;
              // The stored vertical position is turned around and shifted: ypos 100 gives 792 -
              // 100 - 50 = 642.
              long y = ((792 - sigconfig.ypos) - 50);

              signatureTab.XPosition = x.ToString();
              signatureTab.YPosition = y.ToString();

              // version 3 of the upload web service changes the tab type to be an enumerated type instead of a string
              signatureTab.TabLabel = sigconfig.cicfieldname;
              signatureTab.CustomTabHeight = (int)sigconfig.height;
              // The tab type comes from signaturemethod; initials and email tabs are moved 40
              // further, so ypos 100 gives 682 for them, and unlisted methods become SignHere.
              switch (sigconfig.signaturemethod)
              {
                case (long)AuthMethod.OBSys_DSDate:
                  signatureTab.Type = TabTypeCode.Sign;
                  break;
                case (long)AuthMethod.OBSys_DSCheckbox:
                  signatureTab.Type = TabTypeCode.CheckBox;
                  break;
                case (long)AuthMethod.OBSys_DSAInit:
                  signatureTab.Type = TabTypeCode.InitialHere;
                  y = (y + 40); // need to correct Y for new intiial here tabs because they are half size
                  signatureTab.YPosition = y.ToString();
                  break;
                case (long)AuthMethod.OBSys_DSLabel:
                  signatureTab.Type = TabTypeCode.Email;
                  y = (y + 40); // need to correct Y for new intiial here tabs because they are half size
                  signatureTab.YPosition = y.ToString();
                  break;
                case (long)AuthMethod.OBSys_DSTextbox:
                  signatureTab.Type = TabTypeCode.Full_Name;
                  break;
                default:
                  signatureTab.Type = TabTypeCode.SignHere;
                  break;
              }
              signatureTab.CustomTabWidth = (int)sigconfig.width;
              tabs[j] = signatureTab;
              // Only the first matching signer gets this configuration's tab.
              break;
            }
          }
        }
        return tabs;
      }


      /// <summary>
      /// Fills packageSigners and returns NOSIGNERS if it stays empty. With no caller-supplied
      /// signers they come from name and email keywords per signature configuration; otherwise from
      /// the caller's elements, merging entries with the same name and email.
      /// </summary>
      private ErrorCodeDocuSignJob GetSigners()
      {
        if (this._signers.Count < 1)
        { 
          foreach (Document document in this._itemList)
          {
            this.documentSignatures = this.docuSignConfigSData.GetSignatures((long)document.DocumentTypeID);

            for (int i = 0; i < this.documentSignatures.Count; i++)
            {
              CICSigConfig sigconfig = (CICSigConfig)this.documentSignatures[i];

              bool rightSigner = false;
              for (int j = 0; j < this.packageSigners.Count; j++)
              {
                // A signer whose signerid equals this configuration's name keyword type already
                // exists from an earlier document or configuration, so it only gains that keyword
                // type.
                if (this.packageSigners[j].signerid == sigconfig.cicnamekeytype.ToString())
                {
                  this.packageSigners[j].AddKeytype(sigconfig.cicnamekeytype);
                  rightSigner = true;
                }
              }

              if (!rightSigner)
              {
                CICSignerInfo currentSigner = new CICSignerInfo();

                Meldanix.Common.Core.Keywords.Keyword Name = null;
                Meldanix.Common.Core.Keywords.Keyword Email = null;

                KeywordType nameKeytype = null;
                KeywordType emailKeytype = null;

                nameKeytype = KeywordType.FromID(this._session.DataSourceName, sigconfig.cicnamekeytype);
                emailKeytype = KeywordType.FromID(this._session.DataSourceName, sigconfig.cicemailkeytype);

                if (nameKeytype != null)
                {
                  Name = document.GetKeywordsOfType(nameKeytype).FirstOrDefault();
                }
                if (emailKeytype != null)
                {
                  Email = document.GetKeywordsOfType(emailKeytype).FirstOrDefault();
                }

                // A signer is created only when the name keyword exists; an email without a name
                // adds nothing.
                if (Name != null)
                {
                  currentSigner.signername = Name.LocalizedString;
                  currentSigner.signerid = sigconfig.cicnamekeytype.ToString();

                  currentSigner.AddKeytype(sigconfig.cicnamekeytype);

                  // The id is the configuration's 1-based position, so the configuration at index
                  // 0 gives signer id 1, which CreateRecipientList uses as the recipient ID.
                  currentSigner.id = i + 1;
                  rightSigner = true;
                }

                if (Email != null)
                {
                  currentSigner.signeremail = Email.LocalizedString;
                }

                if (rightSigner)
                {
                  packageSigners.Add(currentSigner);
                }
              }
            }
          }
        }
        else
        {
          // Get Signers from the ElementList that was passed in

          foreach (Element e in this._signers)
          {
            CICSignerInfo currentSigner = new CICSignerInfo();
            currentSigner.signername = Convert.ToString(e["Name"]);

            // Workaround to clear potential hard returns from the name returned.

            currentSigner.signername = currentSigner.signername.Replace("\r\n", "");

            currentSigner.signeremail = Convert.ToString(e["Email"]);
            currentSigner.signeremail = currentSigner.signeremail.Replace("\r\n", "");
            // A non-negative Keyword value links the signer to a name keyword type; a negative one
            // links it through the Signum signature number instead.
            long keyword = Convert.ToInt64(e["Keyword"]);

            if (keyword >= 0)
            {
              currentSigner.AddKeytype(keyword);
            }
            else
            {
              currentSigner.AddSignatureID(Convert.ToInt64(e["Signum"]));
            }

            currentSigner.signerid = "-1";
            bool newSigner = false;

            for (int j = 0; j < this.packageSigners.Count; j++)
            {
              // Entries with the same name and email are merged: the existing signer gains this
              // entry's keyword type or signature ID, and the flag keeps a duplicate from being
              // added.
              if (this.packageSigners[j].signername.Equals(currentSigner.signername) && this.packageSigners[j].signeremail.Equals(currentSigner.signeremail))
              {
                newSigner = true;
                if(currentSigner.KeyTypes.Count >0) 
                {
                  this.packageSigners[j].AddKeytype(currentSigner.KeyTypes[0]);
                }
                else
                {
                  this.packageSigners[j].AddSignatureID(currentSigner.SignatureIds[0]);
                }
              }
            }

            if (!newSigner)
            {
              this.packageSigners.Add(currentSigner);
            }
          }
        }

        if (this.packageSigners.Count < 1)
        {
          return ErrorCodeDocuSignJob.NOSIGNERS;
        }

        return ErrorCodeDocuSignJob.SUCCESS;
      }

      #endregion

      #region Nested constructs
      /// <summary>
      /// Credential flag bits tested with IsFlagSet; with SendOnBehalf set and a user email
      /// present, envelopes and template requests are sent on behalf of the user's address.
      /// </summary>
      private enum DSFlags : long
      {
        SendOnBehalf = 0x100
      }

      /// <summary>
      /// OBSys_DSA is the credential version of hosted signing (AuthType 2). The others are the
      /// signature methods stored in cicsigconfig.signaturemethod, which holds
      /// DocuSignConfigSData.eCICSignatureTypes values; the check box has none there.
      /// </summary>
      private enum AuthMethod : long
      {
        OBSys_DSA = DocuSignConfigSData.HOSTED_SIGNING_VERSIONID,
        OBSys_DSLabel = (long)DocuSignConfigSData.eCICSignatureTypes.DS_EMAILADDRESS,
        OBSys_DSDate = (long)DocuSignConfigSData.eCICSignatureTypes.DS_DATESIGNED,
        OBSys_DSTextbox = (long)DocuSignConfigSData.eCICSignatureTypes.DS_FULLNAME,
        OBSys_DSAInit = (long)DocuSignConfigSData.eCICSignatureTypes.DS_INITIALHERE,
        OBSys_DSCheckbox = 16
      }
      #endregion

      #endregion
    }
}
