/*
 * Reads and maintains mrphysstamp rows, which link a physician user to a document with a CC
 * status, and reads physician details from physicianinfo. Every method goes through the one
 * DatabaseContext built in the constructor and runs the static queries declared at the end of the
 * class, passing arguments in the order of each query's value placeholders. LinkPhysicians and
 * UnlinkPhysicians handle each physician ID on its own and write an audit entry after each
 * successful change. They collect the failures so that one bad ID does not stop the rest, then
 * raise all of them together at the end.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Healthcare.Data
{
    internal class AmbulatoryPhysicianStampDataAccess
    {
        /// <summary>
        /// Stored in the ccstatus column as a long, so rows are cast to and from these values when
        /// they are written or read.
        /// </summary>
        internal enum CCStatus : long
        {
            Unsent = 1,
            Sent = 2,
            Acknowledged = 3,
            Rejected = 4
        }

        public AmbulatoryPhysicianStampDataAccess(string dataSourceName)
        {
            // The name is checked before the shared context is created from it.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            dbContext = new DatabaseContext(dataSourceName);
        }

        /// <summary>
        /// Counts this user's stamps on the document whose status is Unsent or Sent, so 0 means no
        /// acknowledgement is pending. The arguments fill the placeholders of
        /// _getPhysicianAcknowledgement in order: user, document, then the IN list.
        /// </summary>
        internal long GetPhysicianAcknowledgementForDocument(long userID, long documentID)
        {
            return dbContext.ExecuteCount(_getPhysicianAcknowledgement, userID, documentID, new InClauseList(new long[] { (long)CCStatus.Unsent, (long)CCStatus.Sent }));
        }

        /// <summary>
        /// If the user has no physicianinfo row, an empty physicianinfo is used and the out values
        /// come from its defaults. More than one row throws.
        /// </summary>
        internal void GetPhysicianInfo(long userID, out string signPhysicianName, out string physicianNumber)
        {
            IEnumerable<AggregateDataObject> physicians = dbContext.Execute(_getPhysicianInfo, userID);

            if (physicians.Count() > 1)
            {
                throw new InvalidOperationException(
                    $"There is more than one physician for OnBase UserID:({userID.ToString()}).");
            }

            physicianinfo physician = physicians.FirstOrDefault()?.GetDataObject<physicianinfo>() ?? new physicianinfo();

            physicianNumber = physician.physnumber;

            // The signing name wins when it has text. For example, if signphysname is empty and
            // fullphysname is "A B", the result is "A B".
            if (string.IsNullOrEmpty(physician.signphysname))
            {
                signPhysicianName = physician.fullphysname;
            }
            else
            {
                signPhysicianName = physician.signphysname;
            }
        }

        /// <summary>
        /// The arguments follow the placeholder order of _updateStamp: status, user, document. Zero
        /// rows updated means no stamp links this user to the document, and that throws.
        /// </summary>
        internal void AcknowledgeDocument(long documentID, long userID)
        {
            if (dbContext.Execute(_updateStamp, CCStatus.Acknowledged, userID, documentID) < 1)
            {
                throw new InvalidOperationException(
                    $"Failed to update mrphysstamp database record for OnBase UserID:({userID}) with DocumentID:({documentID})");
            }
        }

        /// <summary>
        /// A physician with no stamp gets a new Unsent row and a Linked audit entry. A stamp that
        /// is Rejected is reset to Unsent and gets a Reset audit entry. Any other status is left as
        /// it is, with no audit entry.
        /// </summary>
        internal void LinkPhysicians(Session session, Document document, IEnumerable<long> physicianIDs)
        {
            List<Exception> exceptions = new List<Exception>();

            foreach (long physID in physicianIDs)
            {
                try
                {
                    // _getStamp takes the document ID first and then the physician ID, the reverse
                    // of _updateStamp. Only the first matching row is used.
                    mrphysstamp physStamp = dbContext.Execute(_getStamp, document.ID, physID)
                                                     ?.FirstOrDefault()
                                                     ?.GetDataObject<mrphysstamp>();

                    if (physStamp == null)
                    {
                        // A false return from Insert becomes an exception, so it is collected with
                        // the other failures.
                        if (!dbContext.Insert(
                            new mrphysstamp() { ccstatus = (long)CCStatus.Unsent, itemnum = document.ID, usernum = physID },
                            failOnConstraintViolation: false))
                        {
                            throw new Exception("Insert failed!");
                        }

                        // The audit entry is written only after the insert has succeeded.
                        Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentLinked physicianLinkedItem =
                            Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentLinked>(session);
                        physicianLinkedItem.Document = document;
                        physicianLinkedItem.PhysicianID = physID;
                        physicianLinkedItem.Save();
                    }
                    else if (physStamp.ccstatus == (long)CCStatus.Rejected)
                    {
                        // The argument order here is status, physician, then document, to match
                        // the placeholders of _updateStamp.
                        if (dbContext.Execute(
                                _updateStamp,
                                CCStatus.Unsent,
                                physID,
                                document.ID) <= 0)
                        {
                            throw new Exception("Save failed!");
                        }

                        Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentReset physicianResetItem =
                            Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentReset>(session);
                        physicianResetItem.Document = document;
                        physicianResetItem.PhysicianID = physID;
                        physicianResetItem.Save();
                    }
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            // The AggregateException holds one inner exception for each failed ID.
            if (exceptions.Any())
            {
                throw new AggregateException(exceptions);
            }
        }

        /// <summary>
        /// An existing stamp is deleted whatever its status, and an Unlinked audit entry is
        /// written. IDs that have no stamp are skipped without an error.
        /// </summary>
        internal void UnlinkPhysicians(Session session, Document document, IEnumerable<long> physicianIDs)
        {
            List<Exception> exceptions = new List<Exception>();

            foreach (long physID in physicianIDs)
            {
                try
                {
                    mrphysstamp physStamp = dbContext.Execute(_getStamp, document.ID, physID)
                                                     ?.FirstOrDefault()
                                                     ?.GetDataObject<mrphysstamp>();

                    if (physStamp != null)
                    {
                        if (dbContext.Execute(_deleteStamp, document.ID, physID) <= 0)
                        {
                            throw new Exception("Delete failed!");
                        }

                        Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentUnlinked physicianUpdatedItem =
                            Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.PhysicianAcknowledgmentUnlinked>(session);
                        physicianUpdatedItem.Document = document;
                        physicianUpdatedItem.PhysicianID = physID;
                        physicianUpdatedItem.Save();
                    }
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Any())
            {
                throw new AggregateException(exceptions);
            }
        }

        /// <summary>
        /// Maps each linked physician's user number to its status. The result is empty when the
        /// document has no stamps. Dictionary.Add throws if two rows share a usernum.
        /// </summary>
        internal IDictionary<long, CCStatus> GetLinkedPhysicians(long documentID)
        {
            IEnumerable<AggregateDataObject> physicians = dbContext.Execute(_getStampsForDocument, documentID);

            Dictionary<long, CCStatus> physiciansDict = new Dictionary<long, CCStatus>();

            foreach (AggregateDataObject item in physicians)
            {
                mrphysstamp physicianStamp = item.GetDataObject<mrphysstamp>();

                physiciansDict.Add(physicianStamp.usernum, (CCStatus)physicianStamp.ccstatus);
            }

            return physiciansDict;
        }

        private static readonly IQuery _getPhysicianInfo =
            Select.From<physicianinfo>()
                  .Where.Column(physicianinfo.Columns.USERNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Placeholders in order: usernum, itemnum, then the IN list of statuses.
        /// </summary>
        private static readonly IQuery _getPhysicianAcknowledgement =
            Select.From<mrphysstamp>()
                  .Where.Column(mrphysstamp.Columns.USERNUM).Equals.Value
                  .And.Column(mrphysstamp.Columns.ITEMNUM).Equals.Value
                  .And.Column(mrphysstamp.Columns.CCSTATUS).In.Values
                  .EndQuery;

        /// <summary>
        /// Placeholders in order: the new ccstatus, usernum, itemnum.
        /// </summary>
        private static readonly IModifierQuery _updateStamp =
            Update<mrphysstamp>
                .Set.Column(mrphysstamp.Columns.CCSTATUS).Equals.Value
                .Where.Column(mrphysstamp.Columns.USERNUM).Equals.Value
                      .And.Column(mrphysstamp.Columns.ITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Placeholders in order: itemnum, then usernum.
        /// </summary>
        private static readonly IQuery _getStamp =
            Select.From<mrphysstamp>()
                  .Where.Column(mrphysstamp.Columns.ITEMNUM).Equals.Value
                        .And.Column(mrphysstamp.Columns.USERNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Placeholders in order: itemnum, then usernum, the same as _getStamp.
        /// </summary>
        private static readonly IModifierQuery _deleteStamp =
            Delete<mrphysstamp>.Where
                               .Column(mrphysstamp.Columns.ITEMNUM).Equals.Value
                                     .And.Column(mrphysstamp.Columns.USERNUM).Equals.Value
                               .EndQuery;

        private static readonly IQuery _getStampsForDocument =
            Select.From<mrphysstamp>()
                  .Where.Column(mrphysstamp.Columns.ITEMNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Created once in the constructor and shared by every method.
        /// </summary>
        private readonly DatabaseContext dbContext;
    }
}
