using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Forms.Themes;
using Meldanix.Core.Forms;
using Meldanix.Keywords;
using Meldanix.Logging;
using System;
using System.Linq;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core.Mobile.UnityForms
{
    /// <summary>
    /// Mobile-specific logic to validate and store Forms data.
    /// </summary>
    /// <remarks>
    /// This class exists to encapsulate logic needed across two mobile save operations: saving a new form
    /// and modifying an existing one. The logic for each operation is very similar, but does differ in the
    /// objects and parameters provided to Unity Forms to execute the storage.
    /// </remarks>
    internal class StorageProcessor
    {
        private readonly Session _session;
        private readonly UnityForm _form;

        /// <summary>
        /// Creates a new instance of <see cref="StorageProcessor"/>.
        /// </summary>
        /// <param name="templateId">The ID of the <see cref="UnityForm"/> that defines the instance.</param>
        /// <param name="templateRevNum">The revision ID of the <see cref="UnityForm"/> that defines the instance.</param>
        /// <param name="sessionContext">The <see cref="Session"/> in which to store the Unity Form data.</param>
        public static StorageProcessor Create(long templateId, long templateRevNum, Session sessionContext)
        {
            Guard.VerifyArgumentNotNull(sessionContext, "sessionContext");

            // Getting a form and its UnityFormData are functionally needed to save the instance.
            IUnityFormRepository repository = new FormTemplateRepository(sessionContext);
            // Metadata is reloaded and all dependencies loaded because storing an instance needs
            // the full template, not a cached partial one.
            UnityForm form = repository.GetFormTemplateByID(templateId, templateRevNum, reloadMetadata: true, loadAllDependencies: true);
            return new StorageProcessor(form, sessionContext);
        }

        /// <summary>
        /// Creates a new instance of <see cref="StorageProcessor"/>.
        /// </summary>
        /// <param name="form">The <see cref="UnityForm"/> that defines the instance.</param>
        /// <param name="sessionContext">The <see cref="Session"/> in which to store the Unity Form data.</param>
        public StorageProcessor(UnityForm form, Session sessionContext)
        {
            Guard.VerifyArgumentNotNull(form, "form");
            Guard.VerifyArgumentNotNull(sessionContext, "sessionContext");

            _form = form;
            _session = sessionContext;
        }

        /// <summary>
        /// Creates a new <see cref="Document"/> to store a newly added <see cref="FormInstance"/>.
        /// </summary>
        /// <remarks>
        /// <see cref="UnityFormDataException"/> may be thrown if validation fails.
        /// <see cref="InvalidOperationException"/> is thrown if the form template is deleted.
        /// <see cref="ArgumentException"/> is thrown if the contents of the pageList are invalid.
        /// </remarks>
        public Document StoreNewForm(DateTime documentDate, KeywordRecordList keywordRecords, PageDataList pageList)
        {
            // Only new instances are blocked on a deleted template; StoreExistingForm has no such
            // check.
            if (_form.Status == FormStatus.Deleted)
            {
                throw new InvalidOperationException("A new form instance cannot be created with a deleted template.");
            }

            Guard.VerifyArgumentNotNull(keywordRecords, "keywordRecords");
            Meldanix.Common.Core.UnityForms.Models.Sync.UnityFormData formData = ValidateAndDeserializePageData(pageList);

            var storageProperties = new DocumentStorageProperties();
            // DateTime.MinValue means no date was supplied, so the storage default document date
            // is kept.
            if (documentDate != DateTime.MinValue)
            {
                storageProperties.SystemProperties.DocumentDate = documentDate;
            }

            // StorageOptions.HasFormData will always be set to true on Mobile
            storageProperties.StorageOptions |= StorageOptions.HasFormData;

            // Don't commit our document until after we've formed our form input
            var formInput = new SyncNewFormInput(formData);
            // The adapter is built before the document is committed, so the document only exists
            // once SaveFormData succeeds.
            var adapter = new UnityFormDocumentDataAdapter(_session, _form, keywordRecords, storageProperties, isLocal: false);

            return StoreFormCore(adapter, formInput);
        }

        /// <summary>
        /// Stores a modified <see cref="FormInstance"/> in an existing <see cref="Document"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="Document"/> is saved on the server, and our local tracking is set to the new values.
        /// Do not resume tracking on the document after passing ownership to this method.
        /// <see cref="UnityFormDataException"/> may be thrown if validation fails.
        /// <see cref="InvalidOperationException"/> is thrown if the form template is deleted or there is no
        /// FormDataInstance associated with the document.
        /// <see cref="ArgumentException"/> is thrown if the contents of the pageList are invalid.
        /// </remarks>
        public Document StoreExistingForm(Document document, KeywordRecordList keywordRecords, PageDataList pageList)
        {
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentNotNull(keywordRecords, "keywordRecords");
            Meldanix.Common.Core.UnityForms.Models.Sync.UnityFormData formData = ValidateAndDeserializePageData(pageList);

            // Keywords are saved onto the document before the form data is stored, so they stay
            // applied even if the later form save fails.
            document.ApplyKeywordRecords(keywordRecords, KeywordCopyOptions.CopyKeywordTypeInfo | KeywordCopyOptions.Save | KeywordCopyOptions.ValidateWarnings);

            // -1 is passed for both the edit type and transaction number.
            var adapter = new UnityFormDocumentDataAdapter(_session, _form, document, editType: -1, transactionNumber: -1, isLocal: false);
            var formInput = new SyncModifyFormInput(formData, adapter);

            return StoreFormCore(adapter, formInput);
        }

        private Document StoreFormCore(UnityFormDocumentDataAdapter adapter, UnityFormInput input)
        {
            var reader = new FormReader(_form, adapter, isLocalForm: false, formRepository: new FormTemplateRepository(_session));
            StoreFormResult result = reader.SaveFormData(String.Empty, input, reference: null, loadActionFlags: LoadInstanceFlags.ExecuteActions);

            // Warnings are logged even when the save fails, before the failure is raised.
            foreach (string warning in result.Warnings)
            {
                WarningLogWriter.Write(warning);
            }

            if (!result.Success)
            {
                throw new UnityFormDataException(result.GetStorageErrors);
            }

            // The adapter holds the document created or updated by the save.
            return adapter.Document;
        }

        private static Meldanix.Common.Core.UnityForms.Models.Sync.UnityFormData ValidateAndDeserializePageData(PageDataList pageList)
        {
            Guard.VerifyArgumentNotNull(pageList, "pageList");
            // Exactly one entry is required because the whole form's data is sent as a single JSON
            // stream; zero or several entries are rejected.
            if (pageList.Count != 1)
            {
                throw new ArgumentException("A Unity Form should have exactly one page data entry.");
            }

            return UnityFormsSerializer.GetDataModel(pageList.First().Stream);
        }
    }
}
