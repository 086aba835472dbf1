/*
 * Extends the plan-document row wrapper with details from the stored repository Document the row
 * points to: its localized name, date, revision data and document type. When built from an
 * aggregate row, the Document is loaded using the row's itemdata item number. The other
 * constructors leave it unset, and the Document-backed properties then return empty, zero or null
 * defaults. Further flags are plain settable properties, and the discipline and sheet type names
 * are resolved from session-cached lists.
 */
using System;
using System.Linq;

using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass]
    public class PlanDocument : PlanDoc
    {
        private Document _doc;

        #region Constructors

        public PlanDocument ()
        {
        }

        public PlanDocument (eplandoc doc)
        {
            this.dataObject = doc;
        }

        public PlanDocument ( Session session, 
                              AggregateDataObject ado ) : base ( session, ado )
        {
            // Uses the item number from the itemdata table rather than the eplandoc ItemNum, so
            // the aggregate row is expected to include itemdata.
            itemdata id = ado.GetDataObject<itemdata>();
            _doc = Document.FromID(session, id.itemnum);
        }

        #endregion
        #region Properties

        [ElementField]
        public string Name 
        {
            get
            {
                if ( _doc != null )
                {
                    return _doc.NameLocalized;
                }
                return string.Empty;
            }
        }

        [ElementField]
        public DateTime DocumentDate
        {
            get
            {
                if ( _doc != null )
                {
                    return _doc.DocumentDate;
                }
                // Returns the empty-time marker when no Document is loaded; this is the same value
                // the comment code tests with IsBelviZaNull.
                return BelviZaEmptyTime.Value;
            }
        }

        [ElementField]
        public long RevisionCount
        {
            get
            {
                if ( _doc != null )
                {
                    // The count is the highest revision ID plus one; for example, a maximum ID of
                    // 2 gives 3.
                    return _doc.MaximumRevisionID + 1;
                }
                return 0;
            }
        }
        
        [ElementField]
        public long LatestRevision
        {
            get
            {
                if (_doc != null)
                {
                    return _doc.LatestRevisionID;
                }
                return 0;
            }
        }

        [ElementField]
        public string DocumentType
        {
            get
            {
                if (_doc != null)
                {
                    return _doc.DocumentType.Name;
                }
                return "";
            }
        }

        [ElementField]
        public RevisionList Revisions
        {
            get
            {
                if (_doc != null)
                {
                    // Reads the revision list with the ManuallyImportOrReimportDocument privilege
                    // check overridden. The override is disposed when the using block exits, right
                    // after the list is returned.
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ManuallyImportOrReimportDocument))
                    {
                        return _doc.Revisions;
                    }
                }
                // Unlike the other fallbacks, this one returns null, so callers have to check
                // before iterating.
                return null;
            }
        }

        /// <summary>
        /// These flags are plain auto-properties that nothing in this class sets or reads, so
        /// callers fill them in.
        /// </summary>
        public bool InUploadSet { get; set; }

        public long RevisePlanDocID { get; set; }

        public string RevisePlanDocIdentifier { get; set; }

        public bool IsPendingRevision { get; set; }
        
        public bool AutoSetDisciplineFailed { get; set; }

        public bool AutoSetSheetTypeFailed { get; set; }

        public bool HasUnresolvedComments { get; set; }

        public bool HasMarkups { get; set; }

        public bool IsApproved { get; set; }

        public bool IsReviewed { get; set; }

        //NOTE: Discipline and SheetType should be defined by equivalent PlanDoc values
        public string DisciplineName
        {
            get
            {
                // An ID of 0 means no discipline is set and yields an empty name without touching
                // the cache. Any other ID is looked up in the session discipline list.
                if ( DisciplineID != 0 )
                {
                    return PlanDiscipline.GetDisciplineByIDFromCachedList(
                        Session,
                        DisciplineID).Name;
                }
                return string.Empty;
            }
        }

        public string SheetTypeName
        {
            get
            {
                if ( SheetTypeID != 0 )
                {
                    // Same rule as DisciplineName, using the session-cached sheet type list.
                    return PlanSheetType.GetSheetTypeByIDFromCachedList(
                        Session,
                        SheetTypeID).Name;
                }
                return string.Empty;
            }
        }

        public string FileExtension { get; set; }

        #endregion
    }

    [ElementClass]
    public class PlanDocumentList : DataObjectList<PlanDocument>
    {
        /// <summary>
        /// A linear scan that compares each entry's plan-document ID, not the stored document's
        /// item number.
        /// </summary>
        public bool ContainsDocumentWithId(long documentId)
        {
            return this.Any(doc => doc.ID == documentId);
        }
    }
}
