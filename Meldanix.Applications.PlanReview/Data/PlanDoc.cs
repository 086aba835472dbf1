using System;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Plan document row wrapper, which is session based so that it can resolve its document and
    /// cached lists.
    /// </summary>
    [ElementClass]
    public class PlanDoc : CoreDataObjectContainerSessionBased<eplandoc>, IDataIndexedById
    {
        #region Nested Types for Static Filtering

        // These Document Types are used in the Documents Sub-Tab to decide what set of docs to display
        // Add/Remove from this list carefully, as it may break customizations.
        // Currently the GetPlanDocuments method expects these exact values, and the PlanDoc initializes
        // its function based on matching the value (see BaseFormFunctionality.cs)
        public enum PlanDocumentTypes
        {
            DeletedDocuments = -2,                      // Display all deleted documents.
            AllDocuments = -1,                          // Display all document types.
            PlanDocuments = 0,                          // Display plan documents; Deletions of, and Revisions to, plan documents.
            ReviewCycleDocuments = 1,                   // Display review cycle documents; Deletions of, and Revisions to, review cycle documents.
            ApprovedDocuments = 3,
            RelatedProjects = 4,                        // Display documents related to one or more plan projects; no todo entries for these docs. This feature is obsolete.
            GroupProject = 5,                           // Display group project documents; no todo entries for these docs. This feature is obsolete.
            ReviewCycleReferenceDocuments = 6,          // No longer used.
            ApprovedReferenceDocuments = 7,             // No longer used.
            ExternalReviewDocumentsProcessed = 8,       // No longer used.
            ExternalReviewDocumentsNotProcessed = 9,   // No longer used.
            Markup = 10,                                // Reference documents: markups, changes and published sets.
            Change = 11,
            Publish = 12
        };

        #endregion Nested Types for Static Filtering

        private string _bookMarkName;

        #region Constructors

        public PlanDoc ()
        {
        }

        public PlanDoc (eplandoc doc)
        {
            this.dataObject = doc;
        }

        /// <summary>
        /// Keeps the session, so the bookmark and name lookups work; the other constructors leave
        /// it unset.
        /// </summary>
        public PlanDoc ( Session session, AggregateDataObject ado ) 
        {
            this.Session = session;
            this.dataObject = ado.GetDataObject<eplandoc>();
        }


        #endregion
        #region Properties

        [ElementField]
        public long ID
        {
            get
            {
                return dataObject.eplandocnum;
            }
            set
            {
                dataObject.eplandocnum = value;
            }
        }

        [ElementField]
        public long ProjectNumber
        {
            get
            {
                return dataObject.epprojectnum;
            }
            set
            {
                dataObject.epprojectnum = value;
            }
        }

        [ElementField]
        public long ItemNum
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }

        [ElementField]
        public long Revision
        {
            get
            {
                return dataObject.docrevnum;
            }
            set
            {
                dataObject.docrevnum = value;
            }
        }

        [ElementField]
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }

        [ElementField]
        public long DisciplineID
        {
            get
            {
                return dataObject.epdisciplinenum;
            }
            set
            {
                dataObject.epdisciplinenum = value;
            }
        }

        [ElementField]
        public long SheetTypeID
        {
            get
            {
                return dataObject.epsubtypenum;
            }
            set
            {
                dataObject.epsubtypenum = value;
            }
        }

        [ElementField]
        public string ExternalIdentifier
        {
            get
            {
                return dataObject.epexternalidentifier;
            }
            set
            {
                dataObject.epexternalidentifier = value;
            }
        }

        [ElementField]
        public long ReviewCycleID
        {
            get
            {
                return dataObject.epreviewcyclenum;
            }
            set
            {
                dataObject.epreviewcyclenum = value;
            }
        }

        [ElementField]
        public long PlanDocumentType
        {
            get
            {
                return dataObject.eptypeplandoc;
            }
            set
            {
                dataObject.eptypeplandoc = value;
            }
        }

        [ElementField]
        public bool IsPublished
        {
            get
            {
                // Any nonzero stored value counts as true, and writing always stores 1 or 0.
                return dataObject.ispublished != 0;
            }
            set
            {
                dataObject.ispublished = (value ? 1 : 0);
            }
        }

        [ElementField]
        public bool IsDeleted
        {
            get
            {
                return dataObject.deleteditem != 0;
            }
            set
            {
                dataObject.deleteditem = (value ? 1 : 0);
            }
        }

        [ElementField]
        public string Description
        {
            get
            {
                return dataObject.epdescription;
            }
            set
            {
                dataObject.epdescription = value;
            }
        }

        // Load these bookmarks once per document (instead of once per comment).
        // Calculating them for each new doc can be expensive if a lot of docs have not defined an external identifier.
        public string BookmarkName
        {
            get
            {
                // An empty string is never cached, so a document with no name is looked up again
                // on every read.
                if (StringUtils.IsNullOrEmpty(_bookMarkName))
                {
                    if (StringUtils.IsNullOrEmpty(ExternalIdentifier))
                    {
                        // Needs Session and a valid ItemNum; documents built without a session
                        // cannot fall back to the document name.
                        _bookMarkName = Document.FromID(Session, ItemNum).NameLocalized;
                    }
                    else
                    {
                        _bookMarkName = ExternalIdentifier;
                    }
                }

                return _bookMarkName;
            }
        }

        public bool IsAvailableForDownload
        {
            get
            {
                // Plan documents are always downloadable. Approved and review cycle documents are
                // downloadable only once published, and every other type never is.
                return PlanDocumentType == (long)PlanDocumentTypes.PlanDocuments ||
                    (PlanDocumentType == (long)PlanDocumentTypes.ApprovedDocuments && IsPublished) ||
                    (PlanDocumentType == (long)PlanDocumentTypes.ReviewCycleDocuments && IsPublished);
            }
        }

        #endregion

        public static PlanDoc GetPlanDocForPlanReviewDocument(Session session, long documentID)
        {
            PlanDocumentDataAccess pda = new PlanDocumentDataAccess(session);
            return pda.GetPlanDocumentForPlanReviewDocument(documentID);
        }

        public static PlanDocList GetPlanDocsForPlanReviewDocuments(Session session, System.Collections.Generic.List<long> documentIDs)
        {
            PlanDocumentDataAccess pda = new PlanDocumentDataAccess(session);
            return pda.GetPlanDocumentsForPlanReviewDocuments(documentIDs);
        }
    }

    [ElementClass]
    public class PlanDocList : DataObjectList<PlanDoc> { }

    /// <summary>
    /// Ordinal-culture string compare of bookmark names; a null name on x throws.
    /// </summary>
    public class PlanDocCompareByBookmarkName : System.Collections.Generic.IComparer<PlanDoc>
    {
        public int Compare(PlanDoc x, PlanDoc y)
        {
            return x.BookmarkName.CompareTo(y.BookmarkName);
        }
    }
}
