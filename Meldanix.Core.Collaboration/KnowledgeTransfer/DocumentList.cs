/*
 * Holds Document items and builds new lists from them without changing which items the source list
 * holds: per-user subsets, a name search, lookup by ID and revision, and concatenation.
 * PreLoadDocXUser attaches each document's association for one user and may shift its deadline.
 * FilterForUser then tests flag combinations against each document's association. Both go through
 * AdjustDeadlineForUser, whose DeadlineAdjusted guard stops a deadline from being shifted twice,
 * so calling both does not stack adjustments.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentList : DataObjectList<Document>
    {
        /// <summary>
        /// Each GetSubsetFor method scans in list order and returns a new list of the documents for
        /// which the named per-user Document check is true; an empty source gives an empty list.
        /// </summary>
        public DocumentList GetSubsetForImportantDocs(long userID)
        {
            DocumentList list = new DocumentList();

            foreach (Document doc in this)
            {
                if (doc.IsImportantForUser(userID))
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        public DocumentList GetSubsetForViewedDocs(long userID)
        {
            DocumentList list = new DocumentList();

            foreach (Document doc in this)
            {
                if (doc.IsViewedByUser(userID))
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        /// <summary>
        /// This inverts only the IsViewedByUser test, unlike FilterForUser's NotViewed flag, which
        /// also drops rejected documents.
        /// </summary>
        public DocumentList GetSubsetForNotViewedDocs(long userID)
        {
            DocumentList list = new DocumentList();

            foreach (Document doc in this)
            {
                if (!doc.IsViewedByUser(userID))
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        public DocumentList GetSubsetForOverdueDocs(long userID)
        {
            DocumentList list = new DocumentList();

            foreach (Document doc in this)
            {
                if (doc.IsOverdueForUser(userID))
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        public DocumentList GetSubsetForRejectedDocs(long userID)
        {
            DocumentList list = new DocumentList();

            foreach (Document doc in this)
            {
                if (doc.IsRejectedByUser(userID))
                {
                    list.Add(doc);
                }
            }
            return list;
        }

        /// <summary>
        /// Grab the DocXUser associations ahead of time.
        /// </summary>
        public void PreLoadDocXUser(Session session, long obUserID)
        {
            // Loads all of the user's associations in one call, then matches each document by its
            // ID, revision and user.
            DataAccess da = new DataAccess(session);
            DocumentUserAssociationList list = da.GetAssociationsFromUser(obUserID);

            foreach (Document doc in this)
            {
                // A document with no association for this revision gets null stored in _docXUser,
                // and its deadline is left unadjusted.
                DocumentUserAssociation association = list.Find(doc.OnbaseDocumentID, doc.DocumentRevision, obUserID);
                doc._docXUser = association;
                if (association != null)
                {
                    AdjustDeadlineForUser(doc, association);
                }
            }
        }

        /// <summary>
        /// Filters the document list - returns a document list that is a subset of the original list.
        /// </summary>
        public DocumentList FilterForUser(long obUserID, DocumentRetrievalFilterFlags filterFlags)
        {
            DocumentList filteredList = new DocumentList();
            foreach (Document doc in this)
            {
                // Starts true, so with no filter flags set every document is kept; each set flag
                // can only narrow the result, and once a check fails the later ones are skipped.
                bool inclusionFlag = true;

                DocumentUserAssociation docXUser = doc.getDocXUser(obUserID);
                // A document with no association for this user aborts the whole filter with an
                // exception rather than being left out.
                if (docXUser == null)
                {
                    throw new KTUnknownException("OnBase User# " + obUserID.ToString() + " does not have access to document# " + doc.OnbaseDocumentID.ToString() + " (RG docID " + doc.ID.ToString() + ")");
                }

                // Runs before the Overdue test so that any deadline shift is already applied when
                // that test runs.
                AdjustDeadlineForUser(doc, docXUser);

                if ((filterFlags & DocumentRetrievalFilterFlags.Overdue) != 0)
                {
                    inclusionFlag = doc.IsOverdueForUser(obUserID);
                }

                if (inclusionFlag && (filterFlags & DocumentRetrievalFilterFlags.Important) != 0)
                {
                    inclusionFlag = docXUser.Important;
                }

                if (inclusionFlag && (filterFlags & DocumentRetrievalFilterFlags.Viewed) != 0)
                {
                    inclusionFlag = docXUser.Viewed;
                }

                if (inclusionFlag && (filterFlags & DocumentRetrievalFilterFlags.Rejected) != 0)
                {
                    inclusionFlag = docXUser.Rejected;
                }

                // NotViewed keeps only documents that are neither viewed nor rejected; combined
                // with the Viewed flag it keeps nothing, since the two need opposite Viewed
                // values.
                if (inclusionFlag && (filterFlags & DocumentRetrievalFilterFlags.NotViewed) != 0)
                {
                    inclusionFlag = (!docXUser.Viewed && !docXUser.Rejected);
                }

                if (inclusionFlag)
                {
                    filteredList.Add(doc);
                }

            }


            return filteredList;
        }

        /// <summary>
        /// Adjust the deadline date for the document based upon the date added of the assignment
        /// </summary>
        private void AdjustDeadlineForUser(Document doc, DocumentUserAssociation userAssoc)
        {
            // The guard makes repeat calls harmless, since both PreLoadDocXUser and FilterForUser
            // can reach the same document. The flag lives on the document, so once it is set later
            // calls leave the deadline as it is, whichever association they pass.
            if (doc.DeadlineAdjusted == false)
            {
                DateTime deadlineDate = doc.DeadlineDate;
                // A deadline equal to the BelviZa empty time means none is set, so nothing is
                // shifted.
                if (!BelviZaEmptyTime.IsBelviZaNull(deadlineDate))
                {
                    DateTime docDate;
                    // The start date is AvailableDate, falling back to DateActivated when
                    // AvailableDate's date part is the BelviZa empty time.
                    if (BelviZaEmptyTime.IsBelviZaNull(doc.AvailableDate.Date))
                    {
                        docDate = doc.DateActivated;
                    }
                    else
                    {
                        docDate = doc.AvailableDate;
                    }

                    // Only a user added after the start date gets a later deadline, shifted by the
                    // gap. Example: start day 1, deadline day 11 and user added day 5 give a 4-day
                    // shift, so the deadline becomes day 15. When no shift happens
                    // DeadlineAdjusted stays false, so a later call may still shift it.
                    if (docDate < userAssoc.DateAdded)
                    {
                        TimeSpan timeToAdj = userAssoc.DateAdded - docDate;
                        deadlineDate += timeToAdj;
                        doc.DeadlineDate = deadlineDate;
                        doc.DeadlineAdjusted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Find a document with the given ID and revision in the list
        /// </summary>
        public Document Find(long documentID, long revNum)
        {
            // Linear scan returning the first document that matches both ID and revision, or null
            // when none does.
            Document doc = null;
            foreach (Document current in this)
            {
                if (current.OnbaseDocumentID == documentID && current.DocumentRevision == revNum)
                {
                    doc = current;
                    break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Search for a document by name, note: case will not match and a string contain match will return the doc.
        /// </summary>
        public DocumentList SearchByDocumentName(string name)
        {
            DocumentList results = new DocumentList();
            foreach (Document current in this)
            {
                if (StringUtils.Contains(current.NameLocalized, name, StringComparison.InvariantCultureIgnoreCase))
                {
                    results.Add(current);
                }
            }

            return results;
        }

        public static DocumentList operator +(DocumentList lhs, DocumentList rhs)
        {
            // Builds the result from a clone of lhs with all of rhs appended after it.
            DocumentList newList = (DocumentList)(lhs.Clone());
            newList.AddRange(rhs);
            return newList;
        }
    }
}
