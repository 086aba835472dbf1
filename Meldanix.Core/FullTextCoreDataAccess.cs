/*
 * Manages a full-text indexing queue kept in the hscatalogdocs table, along with the catalog
 * (hscatalog), catalog-to-object-type (hscatalogxobjecttype), file-type exclusion
 * (catfiletypetexcl) and server (hsftserver) tables. Work is tracked as bit flags in the status
 * column. UpdateRows, UpdateRow, MigrateDocuments and ProcessMassUpdate raise UpdateFlag together
 * with a reason flag. GetPendingWork moves a batch of up to PollSize rows per catalog to
 * InProgressFlag and loads them with their pages. MarkCompleted, MarkNotInProgress,
 * MarkInProgressItemsWithError, UpdateReindexedRows and RemoveRows then settle those rows. The
 * BackFile flag keeps day-forward and backfile work apart, so most poll and pending queries come
 * in pairs. Most statements are static prebuilt queries whose Value placeholders are filled by
 * Execute in the order they appear, and large ID sets go through temporary tables read batch by
 * batch with IncrementBatch.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.FullText;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.FullText;
using Meldanix.FullText.Models;
using FenteLor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using DatabaseTableFactory = Meldanix.Data.DatabaseTableFactory;
using static Meldanix.Workflow.Shared.ItemEnumerableExtensions;
using Select = Meldanix.Data.StaticQuery.Select;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.Core
{
    using Server = Meldanix.FullText.Models.Server;

	/// <summary>
	/// Has no state of its own beyond the data source name passed to the base class, so every
	/// method opens its own data operation. Only the transaction scopes obtained in DeleteIndex,
	/// RequeueFailedDocuments, CreateIndex and UpdateIndex group several statements together.
	/// </summary>
	public class FullTextCoreDataAccess : DataAccessBase
	{
		/// <summary>
		/// Status written by MigrateDocuments: PageSearchFlag, BackFile and UpdateFlag together. A
		/// row in this state carries both flags that _updateBackfileToInProgress requires, so the
		/// backfile process picks it up on a later poll.
		/// </summary>
		private const long MigrationStatus = (long)(Status.PageSearchFlag | Status.BackFile | Status.UpdateFlag);
		/// <summary>
		/// Row cap applied through MAXROWCOUNT to each poll, each pending-delete or pending-reindex
		/// read, and each _deleteAllDocuments call. Callers that need everything must therefore
		/// repeat the call until it returns nothing.
		/// </summary>
		public const int PollSize = 4000;
		/// <summary>
		/// Cap on how many error rows one RequeueFailedDocuments call flags for backfile; any
		/// further error rows wait for the next call.
		/// </summary>
		public const int MaxRequeueSize = 250000;

		#region IQueries
		/// <summary>
		/// Day-forward pickup for one catalog. The status must be above None and numerically below
		/// BackFile, so a row with BackFile or any higher-valued flag set is never taken here, and
		/// UpdateFlag must be set. The matched rows, at most PollSize of them, have their status
		/// changed by the Mask operation over UpdateFlag and InProgressFlag.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _updateDayForwardToInProgress =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).Mask.ConstantValue(Status.UpdateFlag | Status.InProgressFlag)
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).GreaterThan.ConstantValue(Status.None)
			.And.Column(hscatalogdocs.Columns.STATUS).LessThan.ConstantValue(Status.BackFile)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
			.EndQuery;

		/// <summary>
		/// Backfile counterpart of the day-forward pickup. It requires BackFile and UpdateFlag, and
		/// a status numerically below ErrorBacklogFlag, so a row still flagged as an error is
		/// skipped until RequeueFailedDocuments clears that flag.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _updateBackfileToInProgress =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).Mask.ConstantValue(Status.UpdateFlag | Status.InProgressFlag)
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.BackFile)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).GreaterThan.ConstantValue(Status.None)
			.And.Column(hscatalogdocs.Columns.STATUS).LessThan.ConstantValue(Status.ErrorBacklogFlag)
			.EndQuery;

		private static IModifierQuery<hscatalog> _deleteIndex =
			Meldanix.Data.Delete<hscatalog>.Where
			.Column(hscatalog.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<hscatalogxobjecttype> _deleteCatalogxObjectType =
			Meldanix.Data.Delete<hscatalogxobjecttype>.Where
			.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes at most PollSize documents of one catalog per execution. DeleteAllDocuments
		/// repeats it until nothing is left, while RemoveUnassociatedDocuments runs it only once
		/// per catalog.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _deleteAllDocuments =
			Meldanix.Data.Delete<hscatalogdocs>.Where
			.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Lists catalog numbers that appear in hscatalogdocs but have no hscatalog row. The left
		/// outer join leaves the hscatalog side null exactly in that case, which is what
		/// DeleteIndex leaves behind, because it does not touch the document rows.
		/// </summary>
		private static IQuery _getUnassociatedCatalogDocs =
			Select.Distinct
			.Columns(hscatalogdocs.Columns.HSCATALOGNUM)
			.From<hscatalogdocs>()
			.LeftOuterJoin<hscatalog>().On.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Column(hscatalog.Columns.HSCATALOGNUM)
			.Where.Column(hscatalog.Columns.HSCATALOGNUM).Is.Null
			.EndQuery;

		/// <summary>
		/// Finds queue rows whose item, revision and file type have no itemdatapage row. All three
		/// keys are part of the join, so a page left under another revision or file type does not
		/// count as a match.
		/// </summary>
		private static IQuery _getOrphanedCatalogDocs =
			Select.From<hscatalogdocs>()
			.LeftOuterJoin<itemdatapage>().On.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Column(itemdatapage.Columns.ITEMNUM)
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Column(itemdatapage.Columns.DOCREVNUM)
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Column(itemdatapage.Columns.FILETYPENUM)
			.Where.Column(itemdatapage.Columns.ITEMNUM).Is.Null
			.EndQuery;

		/// <summary>
		/// Finds catalogs that have no hscatalogxobjecttype mapping row; GetUnassociatedCatalogs
		/// returns their number and path.
		/// </summary>
		private static IQuery _getUnassociatedCatalogs =
			Select.Distinct
			.Columns(hscatalog.Columns.HSCATALOGNUM, hscatalog.Columns.CATALOGPATH)
			.From<hscatalog>()
			.LeftOuterJoin<hscatalogxobjecttype>().On.Column(hscatalog.Columns.HSCATALOGNUM).Equals.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM)
			.Where.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM).Is.Null
			.EndQuery;

		/// <summary>
		/// Reads rows already picked up (InProgressFlag) that also carry PurgeFlag, for one
		/// catalog, capped at PollSize. The BackFile test makes this the day-forward half of the
		/// pair.
		/// </summary>
		private static IQuery _getPendingDeletesDayForward =
			Select.From<hscatalogdocs>()
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.PurgeFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).FlagNotSet.ConstantValue(Status.BackFile) //only applies to day forward index process
			.EndQuery;

		private static IQuery _getPendingDeletesBackFile =
			Select.From<hscatalogdocs>()
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.PurgeFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.BackFile) //only applies to backfile process
			.EndQuery;

		/// <summary>
		/// Same shape as the pending-delete pair, but it selects rows marked with ReIndexFlag
		/// instead of PurgeFlag.
		/// </summary>
		private static IQuery _getPendingReIndexDayForward =
			Select.From<hscatalogdocs>()
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.ReIndexFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).FlagNotSet.ConstantValue(Status.BackFile) //only applies to day forward index process
			.EndQuery;

		private static IQuery _getPendingReIndexBackFile =
			Select.From<hscatalogdocs>()
			.Where.MAXROWCOUNT(PollSize)
			.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.ReIndexFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.BackFile) //only applies to backfile process
			.EndQuery;

		/// <summary>
		/// Value placeholders are bound in this order: path, server id, description, flags, then
		/// the catalog number for the WHERE clause. UpdateIndex passes its arguments in exactly
		/// this sequence.
		/// </summary>
		private static IModifierQuery<hscatalog> _updateCatalog =
			Meldanix.Data.Update<hscatalog>.Set
			.Column(hscatalog.Columns.CATALOGPATH).Equals.Value
			.Column(hscatalog.Columns.FTSERVERID).Equals.Value
			.Column(hscatalog.Columns.DESCRIPTION).Equals.Value
			.Column(hscatalog.Columns.FLAGS).Equals.Value
			.Where.Column(hscatalog.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<hscatalogxobjecttype> _updateCatalogxObjectTypeFlags =
			Meldanix.Data.Update<hscatalogxobjecttype>.Set
			.Column(hscatalogxobjecttype.Columns.FLAGS).Equals.Value
			.Where.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<hsftserver> _updateServer =
			Meldanix.Data.Update<hsftserver>.Set
			.Column(hsftserver.Columns.FLAGS).Equals.Value
			.Column(hsftserver.Columns.MINSCORE).Equals.Value
			.Column(hsftserver.Columns.MAXRESULTS).Equals.Value
			.Where.Column(hsftserver.Columns.FTSERVERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getServers =
			Select.From<hsftserver>()
			.Where.Column(hsftserver.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServices)
			.EndQuery;

		/// <summary>
		/// Looks a server up by FTSERVERID, not by FTSERVERNUM; HeartBeat and CheckForPulse both
		/// key on the workstation ID through this column.
		/// </summary>
		private static readonly IQuery _getHeartbeat =
			Select.From<hsftserver>()
			.Where.Column(hsftserver.Columns.FTSERVERID).Equals.Value
			.EndQuery;

		private static IModifierQuery<hsftserver> _updateHeartbeat =
			Meldanix.Data.Update<hsftserver>.Set
			.Column(hsftserver.Columns.FTSERVERHEARTBEAT).Equals.Value
			.Where.Column(hsftserver.Columns.FTSERVERID).Equals.Value
			.EndQuery;

		private static IQuery _getServer =
			Select.From<hsftserver>()
			.Where.Column(hsftserver.Columns.FTSERVERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Loads the exclusions of every DataServices catalog in one read. GetAllIndexes then
		/// splits them by catalog number in memory.
		/// </summary>
		private static IQuery _loadExclusionsForIndexes =
			Select.From<catfiletypetexcl>()
			.InnerJoin<hscatalog>().On.Column(catfiletypetexcl.Columns.HSCATALOGNUM).Equals.Column(hscatalog.Columns.HSCATALOGNUM)
			.Where.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServices)
			.EndQuery;

		private static IModifierQuery<catfiletypetexcl> _removeFiletypeExclusions =
			Meldanix.Data.Delete<catfiletypetexcl>.Where
			.Column(catfiletypetexcl.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		private static IQuery _loadAllIndexes =
			Select.From<hscatalog>()
			.Where.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServices)
			.EndQuery;

		/// <summary>
		/// The inner join keeps only catalogs mapped to the requested object type;
		/// GetIndexForIndexing then filters for the Active flag itself.
		/// </summary>
		private static IQuery _loadIndexesForDocumentType =
			Select.From<hscatalog>()
			.InnerJoin<hscatalogxobjecttype>().On.Column(hscatalog.Columns.HSCATALOGNUM).Equals.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM)
			.Where.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServices)
			.And.Column(hscatalogxobjecttype.Columns.OBJECTTYPEID).Equals.Value
			.EndQuery;

		private static IQuery _loadObjectsForIndexes =
			Select.From<hscatalogxobjecttype>()
			.InnerJoin<hscatalog>().On.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM).Equals.Column(hscatalog.Columns.HSCATALOGNUM)
			.Where.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServices)
			.EndQuery;

		private static IQuery _loadObjectsForSpecificIndex =
			Select.From<hscatalogxobjecttype>()
			.Where.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Matches on item, revision and file type only, with no catalog filter, so a rendition
		/// queued in several catalogs has one row per catalog.
		/// </summary>
		private static readonly IQuery _getFullTextIDForRendition =
			Select.From<hscatalogdocs>()
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<hscatalogdocs> _updateNewRow =
			Meldanix.Data.Update<hscatalogdocs>.Set
			.Column(hscatalogdocs.Columns.FTOBJECTID).Equals.Value
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<hscatalog> _setIndexToInactive =
			Meldanix.Data.Update<hscatalog>.Set
			.Column(hscatalog.Columns.FLAGS).ClearFlag.ConstantValue(IndexFlags.Active)
			.Where.Column(hscatalog.Columns.HSCATALOGNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Sets UpdateFlag and AddFileStatus and stamps LASTUPDATE. Because the SET value comes
		/// before the WHERE values, the timestamp is the first argument, ahead of the three
		/// rendition keys.
		/// </summary>
		private static readonly IModifierQuery<hscatalogdocs> _setRowsToContentUpdated =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.UpdateFlag | Status.AddFileStatus)
			.Column(hscatalogdocs.Columns.LASTUPDATE).Equals.Value
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Item-wide variant: every row of the item, across all revisions, renditions and catalogs,
		/// gets UpdateFlag and MetadataFlag. The single-row version below adds revision and file
		/// type to the filter.
		/// </summary>
		private static readonly IModifierQuery<hscatalogdocs> _setRowsToMetadataUpdated =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.UpdateFlag | Status.MetadataFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<hscatalogdocs> _setRowToMetadataUpdated =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.UpdateFlag | Status.MetadataFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Flags every row of an item for removal. The row itself is only deleted later by
		/// RemoveRows, which deletes rows that still carry PurgeFlag.
		/// </summary>
		private static readonly IModifierQuery<hscatalogdocs> _setRowsToPurged =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.PurgeFlag
				| Status.UpdateFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<hscatalogdocs> _setRowToPurged =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.PurgeFlag
				| Status.UpdateFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<hscatalogdocs> _setRowsToReindexed =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.ReIndexFlag
				| Status.UpdateFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery<hscatalogdocs> _setRowToReindexed =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.ReIndexFlag
				| Status.UpdateFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Puts a picked-up row into the error state through the Mask operation over
		/// ErrorBacklogFlag and InProgressFlag. It only matches rows that still have
		/// InProgressFlag, so running it twice on the same row changes nothing the second time.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _updateInProgressToError =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).Mask.ConstantValue(Status.ErrorBacklogFlag
				| Status.InProgressFlag)
			.Where.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.And.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Uses the same Mask pair as the two pickup queries, limited to rows that still carry
		/// InProgressFlag. MarkNotInProgress applies it one document at a time.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _setNotInProgress =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).Mask.ConstantValue(Status.UpdateFlag
				| Status.InProgressFlag)
			.Where.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.EndQuery;

		private static IQuery _getFailedCount =
			Select.Columns(FunctionExtensions.SQLCountOf(hscatalogdocs.Columns.STATUS))
			.From<hscatalogdocs>()
			.Where.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.ErrorBacklogFlag)
			.EndQuery;

		/// <summary>
		/// Gives up to MaxRequeueSize error rows BackFile and UpdateFlag. It leaves
		/// ErrorBacklogFlag in place; _removeErrorOnBackfile clears it afterwards.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _resetFailedDocs =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).SetFlag.ConstantValue(Status.BackFile
				| Status.UpdateFlag)
			.Where.MAXROWCOUNT(MaxRequeueSize)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.ErrorBacklogFlag)
			.EndQuery;

		/// <summary>
		/// Clears the error flag only on rows that already have BackFile and UpdateFlag. This is
		/// why it must run after _resetFailedDocs: those rows then fall below ErrorBacklogFlag, and
		/// the backfile pickup can take them again.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _removeErrorOnBackfile =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).ClearFlag.ConstantValue(Status.ErrorBacklogFlag)
			.Where.MAXROWCOUNT(500000)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.ErrorBacklogFlag)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.BackFile)
			.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
			.EndQuery;

		/// <summary>
		/// Clears only PurgeFlag; UpdateFlag and the other flags stay as they are. If this runs
		/// before RemoveRows, the row survives, because that delete requires PurgeFlag.
		/// </summary>
		private static IModifierQuery<hscatalogdocs> _removePurgeOnUndeleteRow =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).ClearFlag.ConstantValue(Status.PurgeFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Value
			.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<hscatalogdocs> _removePurgeOnUndeleteRows =
			Meldanix.Data.Update<hscatalogdocs>.Set.Column(hscatalogdocs.Columns.STATUS).ClearFlag.ConstantValue(Status.PurgeFlag)
			.Where.Column(hscatalogdocs.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _getStatuses =
			Select.Columns(hscatalogdocs.Columns.STATUS, FunctionExtensions.SQLCountOf(hscatalogdocs.Columns.STATUS))
			.From<hscatalogdocs>()
			.EndQuery;

		/// <summary>
		/// The scope is (UpdateFlag or InProgressFlag) and not BackFile, so a catalog counts as
		/// having work if it has either queued or picked-up day-forward rows.
		/// </summary>
		private static IQuery _getIndexesWithDayForwardWork =
			Select.Distinct.Columns(hscatalogdocs.Columns.HSCATALOGNUM)
			.From<hscatalogdocs>()
			.Where.BeginScope.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
			.Or.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.EndScope.And.Column(hscatalogdocs.Columns.STATUS).FlagNotSet.ConstantValue(Status.BackFile)
			.EndQuery;

		/// <summary>
		/// Backfile version of the query above; the only difference is that BackFile must be set.
		/// </summary>
		private static IQuery _getIndexesWithBackfileWork =
			Select.Distinct.Columns(hscatalogdocs.Columns.HSCATALOGNUM)
			.From<hscatalogdocs>()
			.Where.BeginScope.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
			.Or.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.InProgressFlag)
			.EndScope.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.BackFile)
			.EndQuery;
		#endregion

		/// <summary>
		/// The data source name is handed to the base class and read back through DataSourceName in
		/// the temp-table and encoding calls.
		/// </summary>
		public FullTextCoreDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		#region Indexing Work
		/// <summary>
		/// Gets a document(s) pending work and marks them in progress
		/// </summary>
		/// <param name="session">The user session</param>
		/// <param name="index">The index to obtain work from</param>
		/// <param name="isBackfile">Whether or not the catalog is a backfile</param>
		/// <returns>An list of pending work</returns>
		public FtIndexDocumentList GetPendingWork(Session session, Index index, bool isBackfile)
		{
			// The pickup must run before the read, because getPending only selects rows that
			// already carry InProgressFlag.
			var workInProgressQuery = isBackfile ? _updateBackfileToInProgress : _updateDayForwardToInProgress;

			// The catalog ID is the only Value placeholder in either pickup query.
			workInProgressQuery.Execute(NewDataOperation(),
				index.ID
			);

			// getPending adds more filters of its own (no checkout, no SearchFalse, a join to data
			// and page rows), so it can return fewer rows than the pickup just flagged. Those
			// extra rows stay flagged in progress.
			return getPending(session, index, isBackfile);
		}

		/// <summary>
		/// Gets a document(s) pending work
		/// </summary>
		/// <param name="index">The index to obtain work from</param>
		/// <param name="isBackfile">Whether or not the catalog is a backfile</param>
		/// <returns>An list of pending work</returns>
		private FtIndexDocumentList getPending(Session session, Index index, bool isBackfile)
		{
			// The query is assembled from separate select, join and where parts. The catalog ID
			// passed to ExecuteList fills the single Value placeholder, which sits in indexWhere.
			var query = new DynamicQuery();

			var pendingWorkSelect = DynamicSelect.Columns(
					hscatalogdocs.Columns.All,
					itemdata.Columns.DATESTORED,
					itemdata.Columns.ITEMDATE,
					itemdata.Columns.ITEMTYPENUM,
					itemdatapage.Columns.NUMBERPAGES,
					itemdatapage.Columns.OFFSET,
					itemdatapage.Columns.FILESIZE,
					itemdatapage.Columns.DISKGROUPNUM,
					itemdatapage.Columns.LOGICALPLATTERNUM,
					itemdatapage.Columns.ITEMPAGENUM,
					itemdatapage.Columns.FILEPATH,
					itemdatapage.Columns.TEXTENCODING)
				.From<hscatalogdocs>().End;

			// The inner joins drop any queue row that has no itemdata row or no matching page row
			// for its item, revision and file type.
			var joinItemData = InnerJoin.With<itemdata>().On.Column(hscatalogdocs.Columns.ITEMNUM)
				.Equals.Column(itemdata.Columns.ITEMNUM).End;

			var joinItemDataPage = InnerJoin.With<itemdatapage>().On.Column(hscatalogdocs.Columns.ITEMNUM)
				.Equals.Column(itemdatapage.Columns.ITEMNUM)
				.And.Column(hscatalogdocs.Columns.DOCREVNUM).Equals.Column(itemdatapage.Columns.DOCREVNUM)
				.And.Column(hscatalogdocs.Columns.FILETYPENUM).Equals.Column(itemdatapage.Columns.FILETYPENUM)
				.End;

			// A left outer join followed by the null test on doccheckout.ITEMNUM keeps only items
			// that are not checked out. A checked-out item stays in progress and is not returned.
			var joinDocCheckOut = LeftOuterJoin.With<doccheckout>().On.Column(hscatalogdocs.Columns.ITEMNUM)
				.Equals.Column(doccheckout.Columns.ITEMNUM).End;

			// PollSize caps joined rows, not documents. A document with several pages uses several
			// of those rows, so fewer than PollSize documents may come back.
			var limit = Where.MAXROWCOUNT(PollSize).End;

			var notCheckedOutWhereClause = Where.Column(doccheckout.Columns.ITEMNUM).Is.Null.End;

			var indexWhere = Where.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value.End;

			var updatedWhere = Where.Column(hscatalogdocs.Columns.STATUS).HasFlagSet
				.ConstantValue(Status.InProgressFlag).End;

			// Rows carrying SearchFalse are left out of the load even though they may be in
			// progress.
			var notDeletedWhere = Where.Column(hscatalogdocs.Columns.STATUS).FlagNotSet
				.ConstantValue(Status.SearchFalse).End;

			query.Add(pendingWorkSelect);
			query.Add(joinItemData);
			query.Add(joinItemDataPage);
			query.Add(joinDocCheckOut);
			query.Add(limit);
			query.Add(notCheckedOutWhereClause);
			query.Add(indexWhere);
			query.Add(updatedWhere);
			query.Add(notDeletedWhere);
			if (isBackfile)
			{
				var onlyBackfile = Where.Column(hscatalogdocs.Columns.STATUS).HasFlagSet
					.ConstantValue(Status.BackFile).End;
				query.Add(onlyBackfile);
			}
			else
			{
				var notBackfile = Where.Column(hscatalogdocs.Columns.STATUS).FlagNotSet
					.ConstantValue(Status.BackFile).End;
				query.Add(notBackfile);
			}

			// Keyed by (item, revision, file type), so several page rows of one rendition collapse
			// into one FtIndexDocument.
			var preFilteredDocs = new ConcurrentDictionary<Tuple<long, long, long>, FtIndexDocument>();
			foreach (var ado in query.Compile().ExecuteList(NewDataOperation(), index.ID))
			{
				var doc = ado.GetDataObject<hscatalogdocs>();
				var idata = ado.GetDataObject<itemdata>();
				var idatapage = ado.GetDataObject<itemdatapage>();
				// The item number is copied from the queue row onto the itemdata object before
				// CoreDocument.CreateCoreDocument reads it.
				idata.itemnum = doc.itemnum;

				var itemNumber = doc.itemnum;
				var revisionNum = doc.docrevnum;
				var fileTypeNum = doc.filetypenum;

				// Revision 0 is accepted, but item and file type numbers must be positive. For
				// example, a row with item 12, revision 0 and file type 0 is marked as an error
				// and skipped; it never reaches the returned list.
				if (itemNumber <= 0 || revisionNum < 0 || fileTypeNum <= 0)
				{
					//not a valid entry :/ mark in progress document as error
					_updateInProgressToError.Execute(
						NewDataOperation(),
						index.ID,
						itemNumber,
						revisionNum,
						fileTypeNum);

					// The error is logged after the status change, so the log entry records a row
					// that has already left the in-progress state.
					Log.WriteError("Error while trying to load data for index {0}, itemnum {1}, revision {2}, filetype {3}",
						index.ID,
						itemNumber,
						revisionNum,
						fileTypeNum);
					continue;
				}

				// A document, revision and rendition object is built for every joined row. Only
				// the first row's rendition for a given key is kept, through the dictionary below.
				var document = CoreDocument.CreateCoreDocument(session, idata);
				var revision = Revision.InstantiateRevision(session, document, revisionNum, fileTypeNum);
				// IsNew is true only while the revision is attached. Afterwards IsNew and IsDirty
				// are cleared, so the object reads as an unchanged record loaded from the
				// database.
				document.IsNew = true;
				document.AddRevisionToDocument(revision);
				document.IsNew = false;
				document.IsDirty = false;

				var rendition = Rendition.InstantiateRendition(session, revision, fileTypeNum, itemNumber);

				// Rebuilds the page from the stored page row. A zero catalog ID and
				// PageCreation.OneOneOne are passed because the row already exists, as the inline
				// comments state.
				var page = CoreDocumentPage.Create(session,
					itemNumber,
					revisionNum,
					fileTypeNum,
					idatapage.offset,
					idatapage.filesize,
					idatapage.diskgroupnum,
					idatapage.logicalplatternum,
					idatapage.itempagenum,
					idatapage.filepath,
					0L /*we're loading from an existing row in the database so we already have a unique data catalog ID */,
					Meldanix.Common.Core.PageCreation.None |
					Meldanix.Common.Core.PageCreation.OneOneOne /*we're loading from an existing row in the db*/ |
					Meldanix.Common.Core.PageCreation.ParityNone,
					FileType.FromID(DataSourceName, fileTypeNum),
					Encoding.GetEncoding((int)idatapage.textencoding)
				);
				// Marked as not new so the page is treated as already stored; the page count comes
				// from the page row.
				page.IsNew = false;
				page.PageCount = idatapage.numberpages;

				revision.Renditions[fileTypeNum] = rendition;

				var revIDTuple = new Tuple<long, long, long>(itemNumber, revisionNum, fileTypeNum);

				FtIndexDocument ftIndexDoc;
				// Example: three page rows for item 10, revision 0, file type 2. The first row
				// creates the FtIndexDocument with its own rendition. The second and third only
				// append their pages to that first rendition, giving one document with three
				// pages.
				if (!preFilteredDocs.TryGetValue(revIDTuple, out ftIndexDoc))
				{
					ftIndexDoc = doc.As<hscatalogdocs, FtIndexDocument>();
					ftIndexDoc.Rendition = rendition;
					ftIndexDoc.DateStored = idata.datestored;
					ftIndexDoc.DocumentDate = idata.itemdate;
					preFilteredDocs.TryAdd(revIDTuple, ftIndexDoc);
				}

				// Pages go to ftIndexDoc.Rendition, not to the local rendition of this row, so
				// they always collect on the rendition stored on the first row.
				ftIndexDoc.Rendition.AddPageInternal(page);
			}

			// The dictionary's Values are in no guaranteed order, so the list does not follow
			// database row order.
			return new FtIndexDocumentList(preFilteredDocs.Values);
		}

		/// <summary>
		/// Gets a document(s) pending deletion
		/// </summary>
		/// <param name="session">The user session</param>
		/// <param name="index">The index to get pending deletes for</param>
		/// <param name="isBackFile"></param>
		/// <returns>An enumerable collection of pending deletes</returns>
		public System.Collections.Generic.IEnumerable<FtIndexDocument> GetPendingDeletes(Session session,
			Index index,
			bool isBackFile)
		{
			// Maps each queue row directly to an FtIndexDocument without loading pages or item
			// data, since a delete only needs the identifiers.
			var pendingItems = new ConcurrentBag<FtIndexDocument>();

			// Capped at PollSize rows by the query itself.
			var query = isBackFile ? _getPendingDeletesBackFile : _getPendingDeletesDayForward;
			var docList = query.ExecuteList(NewDataOperation(), index.ID);

			foreach (var ado in docList)
			{
				var doc = ado.GetDataObject<hscatalogdocs>();
				var ftIndexDoc = doc.As<hscatalogdocs, FtIndexDocument>();
				pendingItems.Add(ftIndexDoc);
			}

			return pendingItems;
		}

		/// <summary>
		/// Gets a document(s) pending re-index
		/// </summary>
		/// <param name="index">The index to load</param>
		/// <param name="isBackFile"></param>
		/// <returns>An enumerable collection of document(s) pending re-index</returns>
		public System.Collections.Generic.IEnumerable<FtIndexDocument> GetPendingReIndexes(
			Index index, bool isBackFile)
		{
			// Mirrors GetPendingDeletes, but selects in-progress rows that carry ReIndexFlag.
			var pendingItems = new ConcurrentBag<FtIndexDocument>();

			var query = isBackFile ? _getPendingReIndexBackFile : _getPendingReIndexDayForward;
			var docList = query.ExecuteList(NewDataOperation(), index.ID);

			foreach (var ado in docList)
			{
				var doc = ado.GetDataObject<hscatalogdocs>();
				var ftIndexDoc = doc.As<hscatalogdocs, FtIndexDocument>();
				pendingItems.Add(ftIndexDoc);
			}

			return pendingItems;
		}

		/// <summary>
		/// Gets a collection of indexes with work waiting. Limits to indexes where additional work is waiting on entries already in progress.
		/// </summary>
		/// <param name="isBackfile">Whether or not to evaluate the backfile or the day forward process.</param>
		/// <returns>Collection of index identifiers.</returns>
		public List<long> GetIndexIDsWithWork(bool isBackfile)
		{
			// Each result is a distinct catalog number, so the list holds no duplicates.
			if (isBackfile)
			{
				return _getIndexesWithBackfileWork.ExecuteList(
					NewDataOperation()).Select(ado => ado.GetDataObject<hscatalogdocs>().hscatalognum).ToList();
			}

			return _getIndexesWithDayForwardWork.ExecuteList(
				NewDataOperation()).Select(ado => ado.GetDataObject<hscatalogdocs>().hscatalognum).ToList();
		}

		/// <summary>
		/// Gets the statuses of all documents in the database.
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<AggregateDataObject> GetStatuses()
		{
			// Returns the raw aggregate rows of status and count as they come from _getStatuses.
			return _getStatuses.ExecuteList(NewDataOperation());
		}

		/// <summary>
		/// Marks any current in progress work as an error.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="catalogItems"></param>
		public long MarkInProgressItemsWithError(Index index, IEnumerable<FtIndexDocument> catalogItems)
		{
			// One update per document, and the row counts are added up. Documents that are no
			// longer in progress in this catalog add 0.
			long rowsModified = 0;
			foreach (var doc in catalogItems)
			{
				rowsModified += _updateInProgressToError.Execute(NewDataOperation(),
					index.ID, doc.ID, doc.RevisionID, doc.RenditionID);
			}

			return rowsModified;
		}

		/// <summary>
		/// Marks items as completed
		/// </summary>
		/// <param name="index">The index for the completed items.</param>
		/// <param name="completedItems">The completed items to mark as not in progress and flag set for reindex removed</param>
		public long MarkCompleted(Index index, DataTable completedItems)
		{
			try
			{
				// The DataTable is loaded into a temporary table; each IncrementBatch exposes one
				// batch of it to the InQuery filter.
				using (var query = DatabaseTableFactory.TableFactory.CreateTempTableQuery(new DatabaseContext(DataSourceName), completedItems))
				{
					long rowsModified = 0;
					while (query.IncrementBatch())
					{
						// First pass: rows with no new UpdateFlag are reset to status None. For
						// example, InProgressFlag with PageSearchFlag becomes 0.
						var update = Meldanix.Data.Update<hscatalogdocs>.Set
							.Column(hscatalogdocs.Columns.STATUS).Equals.ConstantValue(Status.None)
							.Where.Column(hscatalogdocs.Columns.FTOBJECTID).InQuery(query)
							.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
							.And.Column(hscatalogdocs.Columns.STATUS).FlagNotSet.ConstantValue(Status.UpdateFlag)
							.EndQuery;

						rowsModified += update.Execute(NewDataOperation(),
							index.ID);

						// Second pass: rows with UpdateFlag set only lose InProgressFlag. For
						// example, InProgressFlag, UpdateFlag and MetadataFlag become UpdateFlag
						// and MetadataFlag, so the row is picked up again. Running this after the
						// first pass does not touch the rows just reset, because they have no
						// UpdateFlag.
						var updateStatus = Meldanix.Data.Update<hscatalogdocs>.Set
							.Column(hscatalogdocs.Columns.STATUS).ClearFlag.ConstantValue(Status.InProgressFlag)
							.Where.Column(hscatalogdocs.Columns.FTOBJECTID).InQuery(query)
							.And.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
							.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.UpdateFlag)
							.EndQuery;

						rowsModified += updateStatus.Execute(NewDataOperation(),
							index.ID);
					}

					// The sum covers both passes over every batch; one document can add to it at
					// most once, because the two passes match opposite UpdateFlag states.
					return rowsModified;
				}
			}
			catch (Exception ex)
			{
				// Failures are logged here and rethrown unchanged. Batches already committed stay
				// updated, because each statement runs on its own data operation.
				Log.WriteError(ex);

				throw;
			}
		}

		/// <summary>
		/// Marks items as not in progress
		/// </summary>
		/// <param name="index">The index for the items.</param>
		/// <param name="indexItems">The items to mark as not in progress</param>
		public long MarkNotInProgress(Index index, IEnumerable<FtIndexDocument> indexItems)
		{
			long rowsModified = 0;

			foreach (var doc in indexItems)
			{
				rowsModified += _setNotInProgress.Execute(NewDataOperation(),
					index.ID, doc.ID, doc.RevisionID, doc.RenditionID);
			}

			return rowsModified;
		}

		/// <summary>
		/// Deletes an index from the database
		/// Note: To delete an index, first call DeactivateIndexForDeletion and let FTS drop a new ILF.
		/// </summary>
		/// <param name="indexID">ID of the index to remove</param>
		public void DeleteIndex(long indexID)
		{
			// Mappings and exclusions are removed before the catalog row, all in one scope. Queue
			// rows in hscatalogdocs are not removed here.
			using (var scope = ObtainTransactionScope())
			{
				_deleteCatalogxObjectType.Execute(NewDataOperation(), indexID);
				_removeFiletypeExclusions.Execute(NewDataOperation(), indexID);
				_deleteIndex.Execute(NewDataOperation(), indexID);
				// Commit is called before the log entry, so the message is written only after the
				// deletes are committed.
				scope.Commit();

				Log.WriteExtra(LogLevel.Information, string.Format("Catalog {0} removed from database", indexID), indexID);
			}
		}

		/// <summary>
		/// Removes the documents from the database
		/// </summary>
		/// <param name="index">The index the items belong to</param>
		/// <param name="deletedItems">The items to remove</param>
		public long RemoveRows(Index index, IEnumerable<FtIndexDocument> deletedItems)
		{
			long rowsModified = 0;

			// Only the FtObjectIDs go into the temporary table, and each batch deletes the rows of
			// this catalog that match one of them.
			using (var query = DatabaseTableFactory.TableFactory.CreateTempTableQuery(new DatabaseContext(DataSourceName), deletedItems.Select(fid => fid.FtObjectID)))
			{
				while (query.IncrementBatch())
				{
					// PurgeFlag is required, so a row undeleted with UndeleteRow or UndeleteRows
					// since it was read is kept.
					var delete = Meldanix.Data.Delete<hscatalogdocs>.Where
						.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Value
						.And.Column(hscatalogdocs.Columns.FTOBJECTID).InQuery(query)
						.And.Column(hscatalogdocs.Columns.STATUS).HasFlagSet.ConstantValue(Status.PurgeFlag).EndQuery;

					rowsModified += delete.Execute(NewDataOperation(), index.ID);
				}
			}

			return rowsModified;
		}

		/// <summary>
		/// Updates the fts object id, revision id, rendition id of a row, clears the re-index flag, 
		/// and sets it not in progress
		/// </summary>
		/// <param name="table">The table to update rows for</param>
		/// <param name="status"></param>
		public long UpdateReindexedRows(DataTable table, Status status)
		{
			// Example: a status containing ErrorBacklogFlag gives PageSearchFlag with
			// ErrorBacklogFlag. Any other status gives PageSearchFlag with UpdateFlag. Only that
			// one flag from the incoming status carries over.
			var baseStatus = Status.PageSearchFlag;
			//only support the flags these were indexed for
			if (FlagUtility.IsFlagSet(status, Status.ErrorBacklogFlag))
			{
				baseStatus = (Status)FlagUtility.SetFlag(baseStatus, Status.ErrorBacklogFlag);
			}
			else
			{
				baseStatus = (Status)FlagUtility.SetFlag(baseStatus, Status.UpdateFlag);
			}

			// The rows are written through CustomDatabaseCalls with the table and the computed
			// status as a long.
			return CustomDatabaseCalls.UpdateReIndexHsCatalogDocs(DataSourceName, table, (long)baseStatus);
		}
		#endregion

		#region CRUD Requeue Routines
		/// <summary>
		/// Deletes all documents.
		/// </summary>
		public void DeleteAllDocuments(long indexID)
		{
			// Each call removes at most PollSize rows, so the loop repeats until one removes none.
			// For example, 9,500 rows take four calls: 4,000, 4,000, 1,500 and 0. The calls are
			// not wrapped in a transaction.
			long rowsModified = 0;

			do
			{
				rowsModified = _deleteAllDocuments.Execute(NewDataOperation(), indexID);
			} while (rowsModified > 0);
		}

		/// <summary>
		/// Requeues any failed documents with the error status
		/// </summary>
		/// <returns>The number of documents that were requeued</returns>
		public long RequeueFailedDocuments()
		{
			long rowsModified = 0;

			// Both updates share one scope so that a row never ends up with BackFile and
			// UpdateFlag added while its error flag stays in place.
			using (var scope = ObtainTransactionScope())
			{
				rowsModified += _resetFailedDocs.Execute(NewDataOperation());

				// Its row count is not added to the result, so the return value only counts rows
				// flagged by _resetFailedDocs.
				_removeErrorOnBackfile.Execute(NewDataOperation());

				scope.Commit();

				Log.WriteDebug("Requeued {0} failed documents", rowsModified);
			}

			return rowsModified;
		}

		/// <summary>
		/// Gets the number of documents that contain the error flag set
		/// </summary>
		/// <returns></returns>
		public long GetFailedCount()
		{
			// Counts every row with ErrorBacklogFlag across all catalogs; the count is read back
			// through GetSqlCount on the status column.
			AggregateDataObject ado = _getFailedCount.Execute(NewDataOperation());
			return ado.GetSqlCount(hscatalogdocs.Columns.STATUS).Value;
		}
		#endregion

		#region MassUpdate
		/// <summary>
		/// Process a mass update request.
		/// </summary>
		/// <param name="job">The job to process.</param>
		/// <param name="index">The index to process.</param>
		/// <returns>The number of records affected</returns>
		public long MigrateDocuments(DocumentMigrationJob job, Index index)
		{
			long rowsModified = 0;

			// Builds the set of renditions to migrate: distinct item, revision and file type for
			// items of the catalog's document type whose itemdata status is 0.
			var itemFiltrationQuery = new DynamicQuery();
			itemFiltrationQuery.Add(DynamicSelect.Distinct.Columns(
				itemdata.Columns.ITEMNUM,
				itemdatapage.Columns.DOCREVNUM,
				itemdatapage.Columns.FILETYPENUM,
				parsedqueue.Columns.STATUS,
				archivedqueue.Columns.STATUS
			).From<itemdata>().End);

			itemFiltrationQuery.Add(Where.Column(itemdata.Columns.ITEMTYPENUM).Equals
				.ConstantValue(index.DocumentTypeID).End);

			itemFiltrationQuery.Add(Where.Column(itemdata.Columns.STATUS).Equals.ConstantValue(0L).End);

			// If only one bound is given, the other is opened to DateTime.MinValue or
			// DateTime.MaxValue. For example, a start date alone selects everything from that date
			// on.
			if (job.StartDate.HasValue || job.EndDate.HasValue)
			{
				var startDate = job.StartDate ?? DateTime.MinValue;
				var endDate = job.EndDate ?? DateTime.MaxValue;

				if (job.UseStoredDate)
				{
					itemFiltrationQuery.Add(
						Where.Column(itemdata.Columns.DATESTORED).GreaterThanEquals.ConstantValue(startDate).End);
					itemFiltrationQuery.Add(
						Where.Column(itemdata.Columns.DATESTORED).LessThanEquals.ConstantValue(endDate).End);
				}
				else
				{
					itemFiltrationQuery.Add(
						Where.Column(itemdata.Columns.ITEMDATE).GreaterThanEquals.ConstantValue(startDate).End);
					itemFiltrationQuery.Add(
						Where.Column(itemdata.Columns.ITEMDATE).LessThanEquals.ConstantValue(endDate).End);
				}
			}

			// RemoveAll edits the job's own list, so the caller's IncludedFiletypeIDs loses any
			// blocked or excluded type. For example, [3, 7, 9] with 7 excluded by the catalog
			// becomes [3, 9].
			if (job.IncludedFiletypeIDs?.Count > 0)
			{
				job.IncludedFiletypeIDs
					.RemoveAll(id => Meldanix.Common.Core.FullText.Utilities.FullTextBlockedTypes.Contains((FileTypes) id) ||
					                 index.ExcludedFileTypeIDs.Contains(id));

				itemFiltrationQuery.Add(Where.Column(itemdatapage.Columns.FILETYPENUM)
					.In.ConstantValues(new InClauseList(job.IncludedFiletypeIDs)).End);
			}
			else
			{
				// With no included list, every file type is allowed except the blocked full-text
				// types and the catalog's own exclusions, combined with Union.
				itemFiltrationQuery.Add(Where.Column(itemdatapage.Columns.FILETYPENUM).NotIn
					.ConstantValues(
						new InClauseList(Meldanix.Common.Core.FullText.Utilities.FullTextBlockedTypes.Select(ft => (long) ft)
							.Union(index.ExcludedFileTypeIDs))).End);
			}

			itemFiltrationQuery
				.Add(InnerJoin.With<itemdatapage>().On
					.Column(itemdata.Columns.ITEMNUM).Equals.Column(itemdatapage.Columns.ITEMNUM)
					.End);

			// The three queue tables are left-joined on BATCHNUM, so an item is not dropped just
			// because its batch is missing from one of them.
			itemFiltrationQuery.Add(LeftOuterJoin.With<parsedqueue>().On
				.Column(parsedqueue.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM)
				.End);

			itemFiltrationQuery.Add(LeftOuterJoin.With<archivedqueue>().On
				.Column(archivedqueue.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM)
				.End);

			itemFiltrationQuery.Add(LeftOuterJoin.With<archivedcommitq>().On
				.Column(archivedcommitq.Columns.BATCHNUM).Equals.Column(itemdata.Columns.BATCHNUM)
				.End);

			// Together with the next three parts, this forms: batch 0, or (batch above 0 and
			// (parsed batch committed, or archived batch committed, or an archivedcommitq row
			// exists)). The three EndScope calls close the nested groups opened here.
			itemFiltrationQuery.Add(Where.BeginScope.Column(itemdata.Columns.BATCHNUM).Equals.ConstantValue(0).End);

			itemFiltrationQuery.Add(Where.BeginScope.Column(itemdata.Columns.BATCHNUM).GreaterThan.ConstantValue(0).End,
				Connector.Or);

			itemFiltrationQuery.Add(Where.BeginScope.Column(parsedqueue.Columns.STATUS).Equals
				.ConstantValue(BatchStatus.Committed).End, Connector.And);

			itemFiltrationQuery.Add(Where.Column(archivedqueue.Columns.STATUS).Equals
				.ConstantValue(BatchStatus.Committed).End, Connector.Or);

			itemFiltrationQuery.Add(Where.Column(archivedcommitq.Columns.BATCHNUM).IsNot.Null
				.EndScope.EndScope.EndScope
				.End, Connector.Or);

			using (var query =
			       DatabaseTableFactory.TableFactory.CreateMultiColumnTempTableQuery(new DatabaseContext(DataSourceName),
				       itemFiltrationQuery.Compile()))
			{
				// Column 0 of the temporary table is the running key used to cut batches; columns
				// 1 to 3 hold item, revision and file type in the order of the select. An alias is
				// used when present.
				var table = TableDefinitionManager.GetTableDefinition(query);
				var itemNumCol = @$"dranerel.{table.TableName}.{table.Columns[1].Alias ?? table.Columns[1].ColumnName}";
				var revCol = @$"dranerel.{table.TableName}.{table.Columns[2].Alias ?? table.Columns[2].ColumnName}";
				var fileTypeCol =
					@$"dranerel.{table.TableName}.{table.Columns[3].Alias ?? table.Columns[3].ColumnName}";
				var loopCol = @$"dranerel.{table.TableName}.{table.Columns[0].Alias ?? table.Columns[0].ColumnName}";

				var updatedCount = 0L;
				var addedCount = 0L;
				var previous = 0L;
				// The first batch covers keys from 0 up to, but not including, BatchSize.
				var current = (long) query.BatchSize;

				//setting this up to process in batches is suboptimal given the complex join, but for now safer against db timeouts than a single large op
				while (query.IncrementBatch())
				{
					#region update
					// Re-flags existing rows of this catalog whose rendition is in the current key
					// range to MigrationStatus. The bit test that follows skips rows carrying
					// ReIndexFlag or PurgeFlag.
					var updateStr =
						$"UPDATE dranerel.{hscatalogdocs.TableName} SET status = {MigrationStatus} " +
						$"WHERE EXISTS (select NULL from dranerel.{table.TableName} where " +
						$"{HscatalogItemnum} = {itemNumCol} " +
						$"AND {HscatalogDocrevnum} = {revCol} " +
						$"AND {HscatalogFiletypenum} = {fileTypeCol} " +
						$"AND ({loopCol} >= {previous} AND {loopCol} < {current})) " +
						$"AND {hscatalogdocs.Columns.HSCATALOGNUM} = {index.ID} ";

					// Oracle has no & operator on numbers, so BITAND is used there; every other
					// provider gets the & form.
					if (Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
					{
						updateStr += $"AND BITAND({hscatalogdocs.Columns.STATUS}, {DBUtils.GetSQLValue(Database.Properties, Status.ReIndexFlag | Status.PurgeFlag)}) = 0";
					}
					else
					{
						updateStr += $"AND ({hscatalogdocs.Columns.STATUS} & {DBUtils.GetSQLValue(Database.Properties, Status.ReIndexFlag | Status.PurgeFlag)}) = 0";
					}

					var updateResult = NewDataOperation().ExecuteNonQuery(updateStr);

					updatedCount += updateResult;
					rowsModified += updateResult;
					#endregion

					#region insert
					// Adds only renditions with no row in hscatalogdocs under any catalog, since
					// NOT EXISTS has no catalog filter. The single ? placeholder is a date
					// parameter bound below to the database's UTC time.
					var insertOp = new CompiledOperation(
						$"INSERT INTO dranerel.{hscatalogdocs.TableName} " +
						$"select {index.ID}, {itemNumCol}, ?, 0, {revCol}, {fileTypeCol}, {MigrationStatus} from dranerel.{table.TableName} " +
						$"WHERE NOT EXISTS (select itemnum, docrevnum, filetypenum FROM dranerel.{hscatalogdocs.TableName} " +
						$"where {HscatalogItemnum} = {itemNumCol} AND " +
						$"{HscatalogDocrevnum} = {revCol} AND " +
						$"{HscatalogFiletypenum} = {fileTypeCol}) " +
						$"AND ({loopCol} >= {previous} AND {loopCol} < {current})",
						new ParameterInfo(DataType.dbDate, (long) 0).AsEnumerable());

					var insertResult = NewDataOperation().ExecuteNonQuery(insertOp, GetUTCDatabaseTime());
					rowsModified += insertResult;
					addedCount += insertResult;
					#endregion

					// The window advances by BatchSize. For example, with BatchSize 1000 the
					// ranges are 0 to 999, then 1000 to 1999, and so on, one per IncrementBatch.
					previous = current;
					current += (long) query.BatchSize;
				}

				// The log entry carries the total with the added and updated split as a structured
				// Process_Results value.
				Log.WriteExtra(LogLevel.Debug, 
					$"Completed modifying {rowsModified} hscatalogdocs rows for catalog {index.ID}. {addedCount} added. {updatedCount} updated.", index.ID,
					Tuple.Create<string, object>("Process_Results", new {total = rowsModified, added = addedCount, updated = updatedCount}));
			}

			return rowsModified;
		}

		/// <summary>
		/// Process a mass update request legacy style.
		/// </summary>
		/// <param name="migrationJob">The job to process.</param>
		/// <param name="index">The index to process.</param>
		/// <returns>The number of records affected</returns>
		public long ProcessMassUpdate(DocumentMigrationJob migrationJob, Index index)
		{
			var rowsModified = 0L;
			var sb = new StringBuilder();
			// Same base flags as MigrationStatus. When Remove is set, PurgeFlag is added, so
			// matching rows are queued for removal through the backfile path.
			Status newStatus = Status.PageSearchFlag | Status.BackFile | Status.UpdateFlag;

			if (migrationJob.Remove)
			{
				newStatus |= Status.PurgeFlag;
			}

			sb.Append($"UPDATE dranerel.{hscatalogdocs.TableName} " +
			          $"SET {hscatalogdocs.Columns.STATUS}={DBUtils.GetSQLValue(Database.Properties, (long)newStatus)} ");

			// Every row is matched through a correlated EXISTS against hscatalogdocs aliased cd,
			// joined on item number only.
			sb.Append($"WHERE EXISTS ( " +
			          $"SELECT NULL " +
			          $"FROM dranerel.{hscatalogdocs.TableName} cd ");

			//need to filter on date
			if (migrationJob.StartDate.HasValue && migrationJob.EndDate.HasValue)
			{
				sb.Append($"JOIN dranerel.{itemdata.TableName} id ON id.{itemdata.Columns.ITEMNUM} = cd.{hscatalogdocs.Columns.ITEMNUM} ");
			}

			sb.Append($"WHERE dranerel.{hscatalogdocs.TableName}.{hscatalogdocs.Columns.ITEMNUM} = cd.{hscatalogdocs.Columns.ITEMNUM} ");
			sb.Append($"AND {hscatalogdocs.Columns.HSCATALOGNUM}={DBUtils.GetSQLValue(Database.Properties, index.ID)} ");

			//if some filetypes where supplied use them
			if (migrationJob.IncludedFiletypeIDs?.Any() == true)
			{
				// The file type IDs are written into the SQL text as a comma-separated IN list.
				sb.Append($"AND {hscatalogdocs.Columns.FILETYPENUM} IN({string.Join(", ", migrationJob.IncludedFiletypeIDs)}) ");
			}

			// With FailedOnly, a row must carry ErrorBacklogFlag. Without Remove, rows already
			// flagged for purge or reindex are also skipped. The bit test syntax differs between
			// SQL Server and Oracle.
			if (migrationJob.FailedOnly)
			{
				if (Database.Properties.DatabaseProvider == DatabaseProvider.SQLServer)
				{
					sb.Append($"AND cd.{hscatalogdocs.Columns.STATUS} & {DBUtils.GetSQLValue(Database.Properties, (long)Status.ErrorBacklogFlag)} = {DBUtils.GetSQLValue(Database.Properties, (long)Status.ErrorBacklogFlag)} ");

					if (!migrationJob.Remove)
					{
						sb.Append($"AND cd.{hscatalogdocs.Columns.STATUS} & {DBUtils.GetSQLValue(Database.Properties, (long)Status.PurgeFlag)} <> {DBUtils.GetSQLValue(Database.Properties, (long)Status.PurgeFlag)} ");
						sb.Append($"AND cd.{hscatalogdocs.Columns.STATUS} & {DBUtils.GetSQLValue(Database.Properties, (long)Status.ReIndexFlag)} <> {DBUtils.GetSQLValue(Database.Properties, (long)Status.ReIndexFlag)} ");
					}
				}
				else if (Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
				{
					sb.Append($"AND BITAND(cd.{hscatalogdocs.Columns.STATUS}, {DBUtils.GetSQLValue(Database.Properties, (long)Status.ErrorBacklogFlag)}) = {DBUtils.GetSQLValue(Database.Properties, (long)Status.ErrorBacklogFlag)} ");

					if (!migrationJob.Remove)
					{
						sb.Append($"AND BITAND(cd.{hscatalogdocs.Columns.STATUS}, {DBUtils.GetSQLValue(Database.Properties, (long)Status.PurgeFlag)}) <> {DBUtils.GetSQLValue(Database.Properties, (long)Status.PurgeFlag)} ");
						sb.Append($"AND BITAND(cd.{hscatalogdocs.Columns.STATUS}, {DBUtils.GetSQLValue(Database.Properties, (long)Status.ReIndexFlag)}) <> {DBUtils.GetSQLValue(Database.Properties, (long)Status.ReIndexFlag)} ");
					}
				}
				else
				{
					// For any other provider the failed-only filter is left out and only logged,
					// and the update below still runs.
					Log.WriteError("Unknown database provider. Cannot remove only failed documents.");
				}
			}

			if (migrationJob.StartDate.HasValue && migrationJob.EndDate.HasValue)
			{
				if (migrationJob.UseStoredDate)
				{
					sb.Append(
						$"AND id.{itemdata.Columns.DATESTORED} >= {DBUtils.GetSQLValue(Database.Properties, migrationJob.StartDate.Value)} ");
					sb.Append(
						$"AND id.{itemdata.Columns.DATESTORED} <= {DBUtils.GetSQLValue(Database.Properties, migrationJob.EndDate.Value)} ");
				}
				else
				{
					sb.Append(
						$"AND id.{itemdata.Columns.ITEMDATE} >= {DBUtils.GetSQLValue(Database.Properties, migrationJob.StartDate.Value)} ");
					sb.Append(
						$"AND id.{itemdata.Columns.ITEMDATE} <= {DBUtils.GetSQLValue(Database.Properties, migrationJob.EndDate.Value)} ");
				}
			}

			// Closes the EXISTS subquery; the whole statement runs as one ExecuteNonQuery with no
			// batching.
			sb.Append(")");

			rowsModified = NewDataOperation().ExecuteNonQuery(sb.ToString());
			Log.WriteExtra(LogLevel.Debug, 
				$"Completed modifying {rowsModified} hscatalogdocs rows for catalog {index.ID}", index.ID,
				Tuple.Create<string, object>("Process_Results", new {total = rowsModified}));

			return rowsModified;
		}
		#endregion

		/// <summary>
		/// Updates a row in the database
		/// </summary>
		/// <param name="documentID">The id of the document to update.</param>
		/// <param name="status">The type of the update, 
		/// meta data vs. content</param>
		public long UpdateRows(long documentID, Status status)
		{
			// Matches the status value exactly, so a combined value such as MetadataFlag with
			// PurgeFlag hits no case and returns 0. Each case updates every row of the item.
			switch (status)
			{
				// Content updates need the revision and rendition, so callers must use UpdateRow
				// for AddFileStatus.
				case Status.AddFileStatus:
					//cannot reliable gather revision/rendition id from the primary store system_::'( -YUCK!
					throw new InvalidOperationException("This operation requires rendition and revision IDs");
				case Status.MetadataFlag:
					return _setRowsToMetadataUpdated.Execute(NewDataOperation(), documentID);
				case Status.ReIndexFlag:
					return _setRowsToReindexed.Execute(NewDataOperation(), documentID);
				case Status.PurgeFlag:
					return _setRowsToPurged.Execute(NewDataOperation(), documentID);
			}
			return 0;
		}

		/// <summary>
		/// Undelete an index catalog row
		/// </summary>
		/// <param name="documentID">The id of the document to update.</param>
		/// <param name="revisionID">The revision id of the document to update on.</param>
		/// <param name="renditionID">The rendition id of the document to update on.</param>
		public long UndeleteRow(long documentID, long revisionID, long renditionID)
		{
			// Clears PurgeFlag on one rendition in every catalog where it is queued.
			return _removePurgeOnUndeleteRow.Execute(NewDataOperation(), documentID, revisionID, renditionID);
		}

		/// <summary>
		/// Undelete an index catalog row
		/// </summary>
		/// <param name="documentID">The id of the document to update.</param>
		public long UndeleteRows(long documentID)
		{
			// Item-wide version: clears PurgeFlag on every row of the item.
			return _removePurgeOnUndeleteRows.Execute(NewDataOperation(), documentID);
		}

		/// <summary>
		/// Updates a row in the database
		/// </summary>
		/// <param name="documentID">The id of the document to update.</param>
		/// <param name="revisionID">The revision id of the document to update on</param>
		/// <param name="renditionID">The rendition id of the document to update on</param>
		/// <param name="status">The type of the update, 
		/// meta data vs. content</param>
		public long UpdateRow(long documentID, long revisionID, long renditionID, Status status)
		{
			// Same exact-value switch as UpdateRows, limited to one rendition. Only AddFileStatus
			// also stamps LASTUPDATE with the database's UTC time.
			switch (status)
			{
				case Status.AddFileStatus:
					return _setRowsToContentUpdated.Execute(NewDataOperation(), GetUTCDatabaseTime(), documentID,
						revisionID,
						renditionID);
				case Status.MetadataFlag:
					return _setRowToMetadataUpdated.Execute(NewDataOperation(), documentID, revisionID, renditionID);
				case Status.ReIndexFlag:
					return _setRowToReindexed.Execute(NewDataOperation(), documentID, revisionID, renditionID);
				case Status.PurgeFlag:
					return _setRowToPurged.Execute(NewDataOperation(), documentID, revisionID, renditionID);
			}
			return 0;
		}

		/// <summary>
		/// Returns the full text object identifier the specified document
		/// </summary>
		/// <param name="docId">The Item Number of the document to check</param>
		/// <param name="revisionID">The revision ID of the item to build</param>
		/// <param name="filetypeID">The filetype ID of the document to check</param>
		/// <returns>The full text object ID document</returns>
		public FtIndexDocument GetFullTextObjectID(long docId, long revisionID, long filetypeID)
		{
			// Arguments follow the query's placeholder order: item, revision, file type. Which row
			// comes back when several catalogs hold the rendition is left to ExecuteAs.
			return _getFullTextIDForRendition.ExecuteAs<FtIndexDocument>(NewDataOperation(),
				docId,
				revisionID,
				filetypeID
			);
		}
		#region Force Requeue
		/// <summary>
		/// Queues a document for forced re-index
		/// </summary>
		/// <param name="documentIDs">The document Ids to foce re-index</param>
		/// <returns>A dictionary of fulltext size partitionable documents</returns>
		public Dictionary<long, FtIndexDocumentList> GetIndexDocsFromIDs(List<long> documentIDs)
		{
			// The item IDs are sent through a temporary table and queried one batch at a time.
			using (var outerQuery = DatabaseTableFactory.TableFactory.CreateTempTableQuery(new DatabaseContext(DataSourceName), documentIDs))
			{
				var failed = new Dictionary<long, FtIndexDocumentList>();

				while (outerQuery.IncrementBatch())
				{
					// The inner join to hscatalogxobjecttype repeats a queue row once for each
					// object type mapped to its catalog.
					var query = Select.Distinct.Columns(hscatalogdocs.Columns.All,
							hscatalogxobjecttype.Columns.OBJECTTYPEID)
						.From<hscatalogdocs>()
						.InnerJoin<hscatalogxobjecttype>().On
						.Column(hscatalogdocs.Columns.HSCATALOGNUM).Equals.Column(hscatalogxobjecttype.Columns.HSCATALOGNUM)
						.Where.Column(hscatalogdocs.Columns.ITEMNUM).InQuery(outerQuery)
						.EndQuery;

					foreach (var ado in query.ExecuteList(NewDataOperation()))
					{
						var doc = ado.GetDataObject<hscatalogdocs>();
						var ftdoc = doc.As<hscatalogdocs, FtIndexDocument>();
						var ftypeid = ado.GetDataObject<hscatalogxobjecttype>().objecttypeid;
						FtIndexDocumentList list = null;
						// Groups the documents by object type ID, creating each list the first
						// time that type is seen.
						if (!failed.TryGetValue(ftypeid, out list))
						{
							list = new FtIndexDocumentList();
							failed.Add(ftypeid, list);
						}

						list.Add(ftdoc);
					}
				}

				return failed;
			}
		}
		#endregion

		#region Catalog Management
		/// <summary>
		/// Creates an Index
		/// </summary>
		/// <param name="index">The index to create</param>
		/// <returns>true if successful; false otherwise.</returns>
		public bool CreateIndex(Index index)
		{
			// Locks on the index's own sync object so that two creates of the same Index instance
			// cannot interleave.
			lock (index.SyncObject)
			{
				using (var scope = ObtainTransactionScope())
				{
					// The mapping row takes the index's document type and its IndexTypeOption as
					// flags.
					if (Insert(index))
					{
						var catalogxType = new hscatalogxobjecttype();
						catalogxType.hscatalognum = index.ID;
						catalogxType.objecttypeid = index.DocumentTypeID;
						catalogxType.flags = (long)index.IndexTypeOption;

						// Returning here leaves the scope without Commit, as does a failed
						// exclusion insert below.
						if (!Insert(catalogxType))
						{
							return false;
						}

						foreach (var ftid in index.ExcludedFileTypeIDs)
						{
							var exclusion = new catfiletypetexcl();
							exclusion.hscatalognum = index.ID;
							exclusion.filetypenum = ftid;
							if (!Insert(exclusion))
							{
								return false;
							}
						}

						// Commit comes only after the catalog, its mapping and every exclusion are
						// inserted.
						scope.Commit();
						Log.WriteExtra(LogLevel.Information, string.Format("Catalog {0} added to database", index.ID), index.ID);
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a list of all servers in the system
		/// </summary>
		public ServerList GetServers()
		{
			return _getServers.ExecuteListAs<ServerList>(NewDataOperation());
		}

		/// <summary>
		/// Gets the specified server from the database
		/// </summary>
		/// <param name="id">The ID of the full text server to load.</param>
		public Server GetServer(long id)
		{
			return _getServer.ExecuteAs<Server>(NewDataOperation(), id);
		}

		/// <summary>
		/// Loads all indexes from the database in a single optimized query
		/// </summary>
		public IndexList GetAllIndexes()
		{
			// Exclusions are applied only to catalogs whose mapping flags have this bit set.
			var indexFlag = 1L;

			//load all indexes
			var catalogs = _loadAllIndexes.ExecuteListAs<IndexList>(NewDataOperation());

			//load all filetype exclusions for the indexes
			var exclusions = _loadExclusionsForIndexes.ExecuteList(NewDataOperation())
				.Select(ado => ado.GetDataObject<catfiletypetexcl>());

			//load all objects for the indexes
			var indexObjects =
				_loadObjectsForIndexes.ExecuteList(NewDataOperation()).Select(ado => ado.GetDataObject<hscatalogxobjecttype>())
					.GroupBy(cat => cat.hscatalognum)
					.ToDictionary(g => g.Key, g => g.First());

			// Iterates over a copy so that catalogs.Remove inside the loop does not change the
			// sequence being enumerated.
			foreach (var idx in new IndexList(catalogs))
			{
				// A catalog with no mapping row is dropped from the result.
				if (!indexObjects.TryGetValue(idx.ID, out hscatalogxobjecttype xobj))
				{
					//if this entry isn't an indexing handler don't report it
					catalogs.Remove(idx);
					continue;
				}

				idx.DocumentTypeID = xobj.objecttypeid;
				idx.IndexTypeOption = (IndexedTypeOptions)xobj.flags;

				if ((xobj.flags & indexFlag) == indexFlag)
				{
					// exclusions is a deferred sequence filtered again for each catalog; the
					// matching file types are appended to the index's existing exclusion
					// collection.
					IEnumerable<long> exclFileTypes = exclusions.Where(exc => exc.hscatalognum == idx.ID)
						.Select(i => i.filetypenum);
					System.Collections.Generic.ICollection<long> excluded = idx.ExcludedFileTypeIDs;
					excluded.AddRange(exclFileTypes);
				}
			}

			return catalogs;
		}

		/// <summary>
		/// Gets an index by passing a document type id.
		/// </summary>
		/// <param name="documentTypeID">Document type to get an index for.</param>
		/// <returns>Null if the index doesn't exist, otherwise the index.</returns>
		public Index GetIndexForIndexing(long documentTypeID)
		{
			// Returns the first active catalog for the document type in read order;
			// DeactivateIndexForDeletion clears Active, so a deactivated catalog is never returned
			// here.
			var cats = _loadIndexesForDocumentType.ExecuteList(NewDataOperation(), documentTypeID);
			foreach (var c in cats)
			{
				if ((c.GetDataObject<hscatalog>().flags & (long)IndexFlags.Active) == (long)IndexFlags.Active)
				{
					return c.GetDataObject<hscatalog>().As<hscatalog, Index>();
				}
			}
			return null;
		}

		/// <summary>
		/// Updates an index in the database
		/// </summary>
		/// <param name="index">The index to update</param>
		public void UpdateIndex(Index index)
		{
			//update the index
			_updateCatalog.Execute(NewDataOperation(),
				index.Location,
				index.FtServerID,
				index.Description,
				index.Flags,
				index.ID);

			//remove all exclusions and recreate
			_removeFiletypeExclusions.Execute(NewDataOperation(), index.ID);
			// The exclusions are deleted above, before and outside this scope. They are only
			// written back when ExcludingFileTypes is set, so otherwise the catalog ends up with
			// none.
			if (index.ExcludingFileTypes)
			{
				lock (index.SyncObject)
				{
					using (var scope = ObtainTransactionScope())
					{
						foreach (var ftid in index.ExcludedFileTypeIDs)
						{
							var exclusion = new catfiletypetexcl();
							exclusion.hscatalognum = index.ID;
							exclusion.filetypenum = ftid;
							if (!Insert(exclusion))
							{
								// A failed insert returns without Commit and also skips the
								// mapping flags update at the end of the method.
								return;
							}
						}
						scope.Commit();
					}
				}
			}

			//update index flags and filetype
			_updateCatalogxObjectTypeFlags.Execute(NewDataOperation(), index.IndexTypeOption, index.ID);
		}

		/// <summary>
		/// Deactivates the index for deletion.
		/// </summary>
		/// <param name="indexID"></param>
		public void DeactivateIndexForDeletion(long indexID)
		{
			// Clearing Active takes the catalog out of GetIndexForIndexing while its rows stay in
			// place for DeleteIndex.
			_setIndexToInactive.Execute(NewDataOperation(), indexID);
		}

		/// <summary>
		/// Updates a full-text server in the database
		/// </summary>
		/// <param name="server">The server to update</param>
		public void UpdateServer(Server server)
		{
			Log.WriteDebug("Updating full-text server {0}.", server.Name);
			// Bound in query order: flags, minimum score, maximum results, then the server number.
			_updateServer.Execute(NewDataOperation(),
				server.Flags,
				server.MinScore,
				server.MaxResults,
				server.ID
			);

			// The shutdown request is written both to the log and to the audit trail.
			if (FlagUtility.IsFlagSet(server.Flags, ServerFlags.Shutdown))
			{
				Log.WriteInfo("Requesting shutdown of full-text server " + server.Name + ".");
				Log.AuditSuccess("Requesting shutdown of full-text server " + server.Name + ".");
			}
		}
		#endregion
		#region SSS
		/// <summary>
		/// Updates the heartbeat of the server.
		/// </summary>
		/// <param name="server">The server to update the heartbeat for.</param>
		public void HeartBeat(Server server)
		{
			// Uses the data source's UTC time rather than the local clock and matches the server
			// row through FTSERVERID.
			_updateHeartbeat.Execute(NewDataOperation(), DataSource.GetUTCDataSourceTime(DataSourceName), server.WorkstationID);
		}

		/// <summary>
		/// Check for the full text server pulse.
		/// </summary>
		/// <param name="workstationID">The ID of the server.</param>
		/// <returns></returns>
		public DateTime CheckForPulse(long workstationID)
		{
			// Looks up the server by workstation ID; null means no hsftserver row has that
			// FTSERVERID.
			var server = _getHeartbeat.Execute<hsftserver>(NewDataOperation(), workstationID);
			if (server != null)
			{
				return server.ftserverheartbeat;
			}
			else
			{
				Log.WriteWarning("An entry for 'ftserverid' ({0}) was not found in the database. Defaulting 'ftserverheartbeat' to {1}.",
					workstationID, DateTime.MinValue);
				// DateTime.MinValue is earlier than any stored heartbeat.
				return DateTime.MinValue;
			}
		}

		#region Requeue Unknown Status Documents

		/// <summary>
		/// Removes entries from the database where there are no SS documents
		/// </summary>
		/// <returns></returns>
		public long RemoveUnassociatedDocuments()
		{
			// One entry per catalog number that is missing from hscatalog.
			var docs = _getUnassociatedCatalogDocs.ExecuteList(NewDataOperation());
			long rowsModified = 0;
			foreach (var doc in docs)
			{
				long id = doc.GetDataObject<hscatalogdocs>().hscatalognum;
				// Runs the capped delete only once per catalog. For example, 10,000 leftover rows
				// in one catalog lose 4,000 here; the rest wait for the next call.
				rowsModified +=
					_deleteAllDocuments.Execute(NewDataOperation(), id);
			}
			return rowsModified;
		}

		public long CleanMissingDocs()
		{
			long rowsModified = 0;
			// Renditions with no page row are flagged for purge rather than deleted, so RemoveRows
			// removes them later.
			var docs = _getOrphanedCatalogDocs.ExecuteList(NewDataOperation());
			foreach (var doc in docs)
			{
				var itemdocs = doc.GetDataObject<hscatalogdocs>();
				// _setRowToPurged has no catalog filter, so a rendition listed under several
				// catalogs is updated on each listing and counted every time.
				rowsModified +=
					_setRowToPurged.Execute(NewDataOperation(), itemdocs.itemnum, itemdocs.docrevnum, itemdocs.filetypenum);
			}
			return rowsModified;
		}

		/// <summary>
		/// Gets a list of indexes that aren't referenced by any documents
		/// </summary>
		/// <returns></returns>
		public List<Tuple<long, string>> GetUnassociatedCatalogs()
		{
			// A catalog counts as unused here when it has no hscatalogxobjecttype mapping row.
			var unused = _getUnassociatedCatalogs.ExecuteList(NewDataOperation());
			return unused.Select(c => Tuple.Create(c.GetDataObject<hscatalog>().hscatalognum, c.GetDataObject<hscatalog>().catalogpath)).ToList();
		}

		#endregion

		#endregion

		#region CRUD sss

		/// <summary>
		/// Returns a list of object type IDs for all indexes with the DataServices handle type
		/// </summary>
		/// <returns>An list listing all object types</returns>
		public List<long> GetAllIDOLDocTypes()
		{
			var result = new List<long>();

			//get all indexes where the handler type is data services
			var indexList = _loadAllIDOLIndexes.ExecuteList<hscatalog>(NewDataOperation());
			foreach (var doc in indexList)
			{
				//for each of those indexes get all the object types
				var indices = _loadObjectsForSpecificIndex.ExecuteList(NewDataOperation(), doc.hscatalognum)?.Select(ado => ado.GetDataObject<hscatalogxobjecttype>());
				foreach (var catalog in indices)
				{
					// Keeps the first occurrence of each object type ID, so the list has no
					// duplicates and follows read order.
					if (catalog is not null && !result.Contains(catalog.objecttypeid))
					{
						result.Add(catalog.objecttypeid);
					}
				}
			}

			return result;
		}

		public string GetIDOLServerAddress()
		{
			// Reads every hsftserver row with handler type DataServer.
			var list = _getIDOLServers.ExecuteList<hsftserver>(
				NewDataOperation());

			if(list is not null)
			{
				foreach (var hsftserver in list)
				{
					// Returns the first address that is not blank, trimmed. The empty string below
					// means no server had one.
					if (!string.IsNullOrWhiteSpace(hsftserver.ftserveraddress))
					{
						return hsftserver.ftserveraddress.Trim();
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Static fields are set in declaration order, but these are only read when the instance
		/// methods above run, so declaring them last makes no difference.
		/// </summary>
		private static IQuery _loadAllIDOLIndexes =
			Select.From<hscatalog>()
			.Where.Column(hscatalog.Columns.DATAPROVIDERS).Equals.ConstantValue(0)
			.And.BeginScope.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue(0).Or
			.Column(hscatalog.Columns.HANDLERTYPE).Equals.ConstantValue((int)HandlerType.DataServer).EndScope
			.EndQuery;

		private static IQuery _getIDOLServers =
			Select.From<hsftserver>()
			.Where.Column(hsftserver.Columns.HANDLERTYPE).Equals.ConstantValue(HandlerType.DataServer)
			.EndQuery;

		#endregion

		/// <summary>
		/// Fully qualified column names for the raw SQL in MigrateDocuments, which refers to
		/// hscatalogdocs and the temporary table in one statement.
		/// </summary>
		private static readonly string HscatalogItemnum = $"dranerel.{hscatalogdocs.TableName}.{hscatalogdocs.Columns.ITEMNUM}";
		private static readonly string HscatalogDocrevnum = $"dranerel.{hscatalogdocs.TableName}.{hscatalogdocs.Columns.DOCREVNUM}";
		private static readonly string HscatalogFiletypenum = $"dranerel.{hscatalogdocs.TableName}.{hscatalogdocs.Columns.FILETYPENUM}";
	}
}
