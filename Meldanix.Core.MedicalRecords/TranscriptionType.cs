using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A type of transcription.
    /// </summary>
    public class TranscriptionType : CoreDataObjectContainerSessionBased<Schema.hl7transcription>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed
    {        
        /// <summary>
        /// Name is held in a field and set internally, not read from the data object the way the
        /// other properties are.
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Initialize a new instance of TranscriptionType.
        /// </summary>
        public TranscriptionType()
        : base()
        {
            // intentionally not logging interop logging due to coreobject comparison
        }

        /// <summary>
        /// The identifier for the transcription type.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.transitemtypenum;
            }
        }

        /// <summary>
        /// The name of the transcription type. This is a user/administrator entered field while the ID
        /// field is strictly internally generated and maintained.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            internal set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Number of lines in the header for transcriptions of this TranscriptionType.
        /// </summary>
        internal int HeaderLineCount
        {
            get
            {
                // Casts the stored counts to int, so the header and footer line counts are assumed
                // to fit in Int32.
                return (int)dataObject.headerlines;
            }
        }

        /// <summary>
        /// Number of lines in the footer for transcriptions of this TranscriptionType.
        /// </summary>
        internal int FooterLineCount
        {
            get
            {
                return (int)dataObject.footerlines;
            }
        }

        /// <summary>
        /// Test if this TranscriptionType will only have automatic HIM deficencies applied to the transcription
        /// digital signature on a completed form. If not (in the case of a historical transcription translator
        /// type), the deficiencies will be applied to both the translated document and transcription digital
        /// signature.
        /// </summary>
        internal bool ApplyAutoDeficiencyToTextDocsOnly
        {
            get
            {
                // Tests bit value 2 of hl7flags. Other bits are ignored.
                return (Flag & 2L) == 2L;
            }
        }

        private long Flag
        {
            get
            {
                return dataObject.hl7flags;
            }
        }

        #region Deprecated

        /// <summary>
        /// The identifier for the document type.
        /// </summary>
        [System.Obsolete("Use ID instead.")]
        public long DocumentTypeID
        {
            get
            {
                return dataObject.transitemtypenum;
            }
        }

        #endregion Deprecated
        #region Static

        #region Public

        /// <summary>
        /// Determine if a DocumentType is associated with a TranscriptionType.
        /// </summary>
        /// <param name="session">An open session.</param>
        /// <param name="documentTypeID">The document type ID to evaluate.</param>
        /// <returns>Whether or not the document type ID is found in a TranscriptionType.</returns>
        public static bool IsTranscription(Session session, long documentTypeID)
        {
            // intentionally not logging interop logging due to coreobject comparison

            bool isTranscription = false;
            // Uses the per-datasource cached list, so membership reflects the cache and not a
            // fresh read.
            TranscriptionTypeList transctiptionTypes = GetTranscriptionDocumentTypes(session.DataSourceName);

            if (transctiptionTypes.HasItems())
            {
                // Find matches on the transcription type ID, which is also the document type ID.
                isTranscription = (transctiptionTypes.Find(documentTypeID) != null);
            }

            return (isTranscription);
        }

        /// <summary>
        /// Gets a retrieval class for all transcription types that are a DocumentType. (Use
        /// GetEditTransDocumentTypes instead if recently modifying/correcting documents.)
        /// </summary>
        /// <returns>A retrieval class for all of the document types for transcription.</returns>
        public static TranscriptionTypeList GetTranscriptionDocumentTypes(string datasource)
        {
            // intentionally not logging interop logging due to coreobject comparison

            return CoreUtility.GetDatasourceCollection(datasource, _transcriptionDocumentTypesLoader, CacheKey.TranscriptionDocumentTypes);
        }
         
        private static TranscriptionTypeList TranscriptionDocumentTypesLoader(string datasource)
        {
            var tti = new Data.TranscriptionTypeDataAccess(datasource);
            return tti.GetTranscriptionTypes();
        }

        /// <summary>
        /// Gets a retrieval class for all transcription types that are a DocumentType and have a deficient DocStub.
        /// </summary>
        /// <param name="session">An open session.</param>
        /// <returns>
        /// A retrieval class for all of the document types for transcription that correspond to a deficient DocStub.
        /// </returns>
        public static DocumentTypeList GetEditTransDocumentTypes(Session session)
        {
            // intentionally not logging interop logging due to coreobject comparison

            if (session.Cache.ContainsKey(CacheKey.EditTransDocumentTypes) == false)
            {
                TranscriptionTypeList transcriptionTypes = GetTranscriptionDocumentTypes(session.DataSourceName);
                DocumentTypeList editTransDocumentTypes = new DocumentTypeList();
                DocumentTypeList nonFormDocumentTypes = MedicalRecordsDocumentType.GetNonFormDocumentTypes(session);

                for (int index = 0; index < transcriptionTypes.Count; index++)
                {
                    TranscriptionType transcriptionType = transcriptionTypes[index];
                    DocumentType specificDocumentType = nonFormDocumentTypes.Find(transcriptionType.ID);

                    if (specificDocumentType != null)
                    {
                        editTransDocumentTypes.Add(specificDocumentType);
                    }
                }

                // add the object to the cache
                session.Cache.AddItem(CacheKey.EditTransDocumentTypes, editTransDocumentTypes);
            }

            // Reads the result back from the cache even on the first call, so the returned
            // instance is the cached one, shared by callers.
            return session.Cache.GetItem(CacheKey.EditTransDocumentTypes) as DocumentTypeList;
        }

        #endregion Public

        #endregion Static

        static readonly DatasourceLoader<TranscriptionTypeList> _transcriptionDocumentTypesLoader = new DatasourceLoader<TranscriptionTypeList>(TranscriptionDocumentTypesLoader);
    }
}
