using System;

using Meldanix.Unity.WorkView;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents the keyword panel displayed to the user during the
    /// <see cref="Application.AddModifyKeywordsStarting"/> event.
    /// </summary>
    /// <remarks>
    /// <seealso cref="Application.AddModifyKeywordsStarting"/>
    /// </remarks>
    public class DocumentKeywordPanel : UnityObject
    {
        /// <summary>
        /// Gets the date displayed on the keyword panel.
        /// </summary>
        /// <value>
        /// The <see cref="DateTime"/> of the document.
        /// </value>
        public DateTime DocumentDate { get; }

        /// <summary>
        /// Gets or sets the name displayed on the keyword panel.
        /// </summary>
        /// <value>
        /// The name of the document.
        /// </value>
        public string DocumentName { get; internal set; }

        /// <summary>
        /// Gets the document type onwhich the keyword panel is being based.
        /// </summary>
        /// <value>
        /// The <see cref="WorkView.DocumentType"/> defining the panel.
        /// </value>
        public DocumentType DocumentType
        {
            get
            {
                // Read again on every access. A changed DocumentTypeID changes the result.
                return Application.Core.DocumentTypes.Find(DocumentTypeID);
            }
        }

        /// <summary>
        /// Gets or sets the keyword values for the document.
        /// </summary>
        /// <value>
        /// The <see cref="WorkView.KeywordRecordList"/> containing keyword records.
        /// </value>
        public KeywordRecordList KeywordRecords { get; internal set; }

        internal long DocumentTypeID { get; set; }

        /// <summary>
        /// Leaves DocumentDate at default(DateTime), since it can be set only in the other
        /// constructor.
        /// </summary>
        internal DocumentKeywordPanel(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Despite its name, documentDateEpoch is already a DateTime and is stored without
        /// conversion.
        /// </summary>
        internal DocumentKeywordPanel(Application app, long documentTypeID, string documentName,
            DateTime documentDateEpoch, KeywordRecordList keywordRecords)
            : base(app)
        {
            DocumentTypeID = documentTypeID;
            DocumentName = documentName;
            DocumentDate = documentDateEpoch;
            KeywordRecords = keywordRecords;
        }
    }
}
