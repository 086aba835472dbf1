/*
 * Removes the FHIR binary attached to a stored document and, when no other binary still links to
 * it, the document reference and its identifier rows, all inside one transaction.
 * DeleteFHIRMetadata finds the binary and the reference through a join keyed on the binary's item
 * number. It then deletes in a fixed order, writes trace lines and records purge events through
 * the event log provider. The transaction is committed only when the whole sequence reaches its
 * end.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    internal sealed class PurgeDataAccess : DataAccessBase, IPurgeDataAccess
    {
        private readonly IFHIREventlogProvider _eventlogProvider;
        /// <summary>
        /// Shared by all instances; every purge step writes an info line tagged FHIRFacet.
        /// </summary>
        private static readonly ContextualTraceLogWriter _traceLogger = new ContextualTraceLogWriter("None", tag: "FHIRFacet");
        /// <summary>
        /// Joins link, binary and document reference rows so that one row carries all three,
        /// filtered on the binary's ITEMNUM.
        /// </summary>
        private static readonly IQuery _getFHIRDataFromDocumentId = Select
            .Columns(fhirdocrefxbinary.Columns.All, fhirbinary.Columns.All, fhirdocreference.Columns.All)
            .From<fhirdocrefxbinary>().InnerJoin<fhirbinary>().On.Column(fhirbinary.Columns.FHIRBINARYNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM)
            .InnerJoin<fhirdocreference>().On.Column(fhirdocreference.Columns.FHIRDOCREFNUM).Equals.Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM)
            .Where.Column(fhirbinary.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        private static readonly IQuery _getDocRefXBinary = Select.From<fhirdocrefxbinary>()
            .Where.Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM).Equals.Value
            .EndQuery;
        private static readonly IModifierQuery<fhirbinary> _deleteBinary = Meldanix.Data.Delete<fhirbinary>
            .Where.Column(fhirbinary.Columns.FHIRBINARYNUM).Equals.Value
            .EndQuery;
        private static readonly IModifierQuery<fhirdocreference> _deleteDocumentReference = Meldanix.Data.Delete<fhirdocreference>
            .Where.Column(fhirdocreference.Columns.FHIRDOCREFNUM).Equals.Value
            .EndQuery;
        private static readonly IModifierQuery<fhirdocrefuniqueid> _deleteDocRefUniqueId = Meldanix.Data.Delete<fhirdocrefuniqueid>
            .Where.Column(fhirdocrefuniqueid.Columns.FHIRDOCREFNUM).Equals.Value
            .EndQuery;
        private static readonly IModifierQuery<fhirdocrefidentifier> _deleteDocRefIdentifier = Meldanix.Data.Delete<fhirdocrefidentifier>
            .Where.Column(fhirdocrefidentifier.Columns.FHIRDOCREFNUM).Equals.Value
            .EndQuery;
        private static readonly IModifierQuery<fhirdocrefxbinary> _deleteDocRefXBinary = Meldanix.Data.Delete<fhirdocrefxbinary>
            .Where.Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Deletes the reference only while exactly one link row points to it; both placeholders
        /// take the same document reference number.
        /// </summary>
        private static readonly CompiledOperation _deleteDocReference =
            new CompiledOperation(
                $@"DELETE FROM dranerel.{fhirdocreference.TableName} WHERE (SELECT COUNT(*) FROM dranerel.{fhirdocrefxbinary.TableName} WHERE dranerel.{fhirdocrefxbinary.TableName}.{fhirdocrefxbinary.Columns.FHIRDOCREFNUM} = ?) = 1 and dranerel.{fhirdocreference.TableName}.{fhirdocreference.Columns.FHIRDOCREFNUM} = ?",
                new List<ParameterInfo> { new ParameterInfo(Meldanix.Data.DataType.Long, 0), new ParameterInfo(Meldanix.Data.DataType.Long, 0) });

        public PurgeDataAccess(IFHIREventlogProvider eventlogProvider, IDataSource dataSource)
            : base(dataSource.Name)
        {
            Guard.VerifyArgumentNotNull(eventlogProvider, nameof(eventlogProvider));
            _eventlogProvider = eventlogProvider;
        }

        public void DeleteFHIRMetadata(long documentID)
        {
            using (var transaction = ObtainTransactionScope())
            {
                // documentID is matched against the binary's item number, not against a document
                // reference number.
                var row = _getFHIRDataFromDocumentId.Execute(NewDataOperation(), documentID);
                // Returning here skips Commit, so nothing in this scope is committed when no
                // matching row or binary is found.
                if (row is null) { return; }

                var binary = row.GetDataObject<fhirbinary>();
                if (binary is null) { return; }
                var docRef = row.GetDataObject<fhirdocreference>();

                _ = _deleteBinary.Execute(NewDataOperation(), binary.fhirbinarynum);
                _traceLogger.WriteInfoFormattable($"Purging row from fhirbinary with resource ID: [{binary.fhirresourceid}]");


                var msgTxt = FormattableString.Invariant($"Purging fhirbinary with resource ID: {binary.fhirresourceid}.");
                logFHIREvent(FHIRAction.Binary, binary.fhirresourceid, msgTxt);

                // This must run before the link row is deleted, because with the link still
                // present the count is 1 for a reference owned only by this binary. If the
                // reference also links a second binary, the count is 2, nothing is deleted and
                // recordDeleted is 0. A later purge of that second binary then sees a count of 1
                // and deletes the reference.
                var recordDeleted = NewDataOperation().ExecuteNonQuery(_deleteDocReference, docRef.fhirdocrefnum, docRef.fhirdocrefnum);

                // Removes the link by binary number, after the count check above has already used
                // it.
                _ = _deleteDocRefXBinary.Execute(NewDataOperation(), binary.fhirbinarynum);
                _traceLogger.WriteInfoFormattable($"Purging row from fhirdocrefxbinary with ID: [{binary.fhirbinarynum}]");

                // Identifier rows are removed only together with their reference, so a reference
                // still shared with another binary keeps them.
                if (recordDeleted == 1)
                {
                    _ = _deleteDocRefUniqueId.Execute(NewDataOperation(), docRef.fhirdocrefnum);
                    _traceLogger.WriteInfoFormattable($"Purging row from fhirdocrefuniqueid with ID: [{docRef.fhirdocrefnum}]");

                    _ = _deleteDocRefIdentifier.Execute(NewDataOperation(), docRef.fhirdocrefnum);
                    _traceLogger.WriteInfoFormattable($"Purging row from fhirdocrefidentifier with ID: [{docRef.fhirdocrefnum}]");

                    _traceLogger.WriteInfoFormattable($"Purging row from fhirdocreference with resource ID: [{docRef.fhirresourceid}]");

                    msgTxt = FormattableString.Invariant($"Purging fhirdocreference with resource ID: {docRef.fhirresourceid}.");
                    logFHIREvent(FHIRAction.DocumentReference, docRef.fhirresourceid, msgTxt);
                }
                // Reached only after every delete above, so a failure part-way leaves the scope
                // uncommitted.
                transaction.Commit();
            }
        }

        private void logFHIREvent(FHIRAction action, string resourceId, string messageText)
        {
            // Every purge event carries the provider's current user, the RecordPurged subaction,
            // an empty client endpoint, and zero for caller ID and caller type.
            var builder = new FHIREventLog.EventLogBuilder
            {
                UserId = _eventlogProvider.UserId,
                ActionId = action,
                SubactionId = FHIRSubaction.RecordPurged,
                ResourceId = resourceId,
                MessageText = messageText,
                ClientEndpoint = string.Empty,
                CallerId = 0,
                CallerType = 0
            };
            this._eventlogProvider.LogFHIREvent(builder);
        }
    }
}
