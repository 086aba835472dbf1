/*
 * Reads and writes content composer profile, process and bundle-document rows for one session's
 * data source. Each public method opens a new DatabaseContext on the session's DataSourceName and
 * runs one of the static queries declared at the bottom of the class. It then maps each returned
 * AggregateDataObject to a domain object. Process rows and bundle-document rows are linked by the
 * process number: documents are inserted with ccprocessnum and are later fetched or deleted by it.
 * ContentComposerProcess and ContentComposerDocument call into this class for their Persist and
 * Delete work.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.ContentComposer.Core
{
	public class ContentComposerDataAccess
	{
		/// <summary>
		/// The session is kept only for its DataSourceName. Each call below builds its own
		/// DatabaseContext from it, so no DatabaseContext is shared between calls.
		/// </summary>
		public ContentComposerDataAccess( Meldanix.ISession session )
		{
			Guard.VerifyArgumentNotNull(session, "session");
			_session = session;
		}

		/// <summary>
		/// Returns the profile whose ccprofilenum equals id, or null when no row matches. An id of
		/// zero or below is rejected by the guard before any query runs. The mwsprocessendpoint
		/// column becomes the profile's URL and flags becomes its Flags.
		/// </summary>
		public ContentComposerProfile GetContentComposerProfile( long id )
		{
			Guard.VerifyArgumentGreaterThanZero( id, "id" );

			return new DatabaseContext(_session.DataSourceName).Execute(_getContentComposerProfile, id).Select<AggregateDataObject, ContentComposerProfile>(
				dataObject => 
				{
					Schema.contentcomposerprofile cplDataObject = dataObject.GetDataObject<Schema.contentcomposerprofile>();

					return new ContentComposerProfile( cplDataObject.ccprofilenum, cplDataObject.mwsprocessendpoint, cplDataObject.profilename, cplDataObject.flags );
				}).FirstOrDefault();
		}

		/// <summary>
		/// Writes a new contentcomposerprocess row from newProcess, then copies the data object's
		/// ccprocessnum back into newProcess.ID. The object's ID is therefore meaningful only after
		/// this returns. The other fields map one to one onto columns.
		/// </summary>
		public void InsertNewContentComposerProcess( ContentComposerProcess newProcess )
		{
			contentcomposerprocess cplDataObject = new contentcomposerprocess
																			{
																				composerpid			= newProcess.ComposerProcessID,
																				itemid				= newProcess.ItemID,
																				classid				= newProcess.ClassID,
																				itemcontenttype		= newProcess.ContentType,
																				ccbundleid			= newProcess.BundleId
																			};

			new DatabaseContext(_session.DataSourceName).Insert(cplDataObject, false);
			
			newProcess.ID = cplDataObject.ccprocessnum;
		}

		/// <summary>
		/// Looks up one process by its numeric ccprocessnum and returns null when nothing matches.
		/// </summary>
		public ContentComposerProcess GetContentComposerProcess( long id )
		{
			return new DatabaseContext(_session.DataSourceName).Execute(_getContentComposerProcess, id).Select<AggregateDataObject, ContentComposerProcess>(
				dataObject => 
				{
					Schema.contentcomposerprocess cplDataObject = dataObject.GetDataObject<Schema.contentcomposerprocess>();

					return new ContentComposerProcess( cplDataObject );
				}).FirstOrDefault();
		}

		/// <summary>
		/// Looks up by the composerpid column (ComposerProcessID) rather than the numeric
		/// ccprocessnum. When several rows share the value, the first one returned is kept; when
		/// none match, null is returned.
		/// </summary>
		public ContentComposerProcess GetContentComposerProcessFromProcessID( string processID )
		{
			return new DatabaseContext(_session.DataSourceName).Execute(_getContentComposerProcessFromProcessID, processID).Select<AggregateDataObject, ContentComposerProcess>(
				dataObject => 
				{
					Schema.contentcomposerprocess cplDataObject = dataObject.GetDataObject<Schema.contentcomposerprocess>();

					return new ContentComposerProcess( cplDataObject );
				}).FirstOrDefault();
		}

		/// <summary>
		/// Returns every process row matching all three values. The Select projection is deferred,
		/// so ContentComposerProcess objects are built as the caller enumerates the result, and
		/// built again on each new enumeration.
		/// </summary>
		public IEnumerable< ContentComposerProcess > GetContentComposerProcessesForWorkItem( long itemId, long classId, long contentType )
		{
			return new DatabaseContext(_session.DataSourceName).Execute(_getContentComposerProcessForWorkItem, itemId, classId, contentType).Select<AggregateDataObject, ContentComposerProcess>(
				dataObject => 
				{
					Schema.contentcomposerprocess cplDataObject = dataObject.GetDataObject<Schema.contentcomposerprocess>();

					return new ContentComposerProcess( cplDataObject );
				});
		}

		/// <summary>
		/// Works like GetContentComposerProcessesForWorkItem, with bundleId as a fourth filter. The
		/// arguments go to Execute in the same order as the query's columns (item, class, content
		/// type, bundle), and that order must be kept.
		/// </summary>
		public IEnumerable<ContentComposerProcess> GetContentComposerProcessesForWorkItemAndBundle(
			long itemId,
			long classId,
			long contentType,
			string bundleId )
		{
			return new DatabaseContext( _session.DataSourceName )
				.Execute( _getContentComposerProcessForWorkItemAndBundle, itemId, classId, contentType, bundleId )
				.Select<AggregateDataObject, ContentComposerProcess>(
					dataObject =>
					{
						Schema.contentcomposerprocess cplDataObject = dataObject.GetDataObject<Schema.contentcomposerprocess>();

						return new ContentComposerProcess( cplDataObject );
					} );
		}

		/// <summary>
		/// Removes the process row, then every bundle-document row carrying the same ccprocessnum.
		/// These are two separate statements on one context. The id is the numeric row key, not the
		/// composer process id.
		/// </summary>
		public void DeleteContentComposerProcess( long id )
		{
			DatabaseContext dc = new DatabaseContext(_session.DataSourceName);
			
			dc.Execute( _deleteContentComposerProcess, id );
			dc.Execute( _deleteBundleObjectsForContentComposerProcess, id );
		}


		/// <summary>
		/// Stores one link between an item and a process under the composer file name. The row
		/// carries ccprocessnum, which is how GetDocumentsForProcess and
		/// DeleteContentComposerProcess find it later.
		/// </summary>
		public void InsertContentComposerDocument( ContentComposerDocument doc )
		{
			DatabaseContext dc = new DatabaseContext(_session.DataSourceName);

			itemdataxccbundleobject ciDataObject = new itemdataxccbundleobject()
													{
														itemnum			= doc.ItemNum,
														ccfilename		= doc.ComposerFileName,
														ccprocessnum	= doc.ComposerProcessId
													};
			dc.Insert(ciDataObject, false);
		}

		/// <summary>
		/// Returns the bundle-document rows whose ccprocessnum equals id, each mapped to a
		/// ContentComposerDocument. The sequence is empty when no such rows exist.
		/// </summary>
		public IEnumerable<ContentComposerDocument> GetDocumentsForProcess( long id )
		{
			return new DatabaseContext(_session.DataSourceName).Execute(_getDocumentsForContentComposerProcess, id).Select
				(
					dataObject =>
					{
						Schema.itemdataxccbundleobject cplDataObject
							= dataObject.GetDataObject<Schema.itemdataxccbundleobject>();

						return new ContentComposerDocument( cplDataObject );
					}
				);
		}


		/// <summary>
		/// The query objects below are built once per type and shared by all instances. Each Value
		/// is a placeholder filled, in order, by the extra arguments passed to Execute. For
		/// example, _getContentComposerProcessForWorkItem binds itemId, classId and contentType to
		/// ITEMID, CLASSID and ITEMCONTENTTYPE, in that order.
		/// </summary>
		private static readonly IQuery _getContentComposerProfile =
			Select.From<contentcomposerprofile>()
				.Where.Column(contentcomposerprofile.Columns.CCPROFILENUM)
				.Equals.Value.EndQuery;

		private static readonly IQuery _getContentComposerProcess =
			Select.From<contentcomposerprocess>()
				.Where.Column(contentcomposerprocess.Columns.CCPROCESSNUM)
				.Equals.Value.EndQuery;

		private static readonly IQuery _getContentComposerProcessFromProcessID =
			Select.From<contentcomposerprocess>()
				.Where.Column(contentcomposerprocess.Columns.COMPOSERPID)
				.Equals.Value.EndQuery;

		private static readonly IQuery _getContentComposerProcessForWorkItem =
			Select.From<contentcomposerprocess>()
				.Where.Column(contentcomposerprocess.Columns.ITEMID)
				.Equals.Value.And.Column(contentcomposerprocess.Columns.CLASSID)
				.Equals.Value.And.Column(contentcomposerprocess.Columns.ITEMCONTENTTYPE)
				.Equals.Value.EndQuery;

		private static readonly IQuery _getContentComposerProcessForWorkItemAndBundle =
			Select.From<contentcomposerprocess>()
				.Where.Column( contentcomposerprocess.Columns.ITEMID )
				.Equals.Value.And.Column( contentcomposerprocess.Columns.CLASSID )
				.Equals.Value.And.Column( contentcomposerprocess.Columns.ITEMCONTENTTYPE )
				.Equals.Value.And.Column( contentcomposerprocess.Columns.CCBUNDLEID )
				.Equals.Value.EndQuery;

		/// <summary>
		/// Run together with _deleteBundleObjectsForContentComposerProcess; both take the same
		/// process number.
		/// </summary>
		private static readonly IModifierQuery _deleteContentComposerProcess =
			Delete<contentcomposerprocess>.Where.Column(contentcomposerprocess.Columns.CCPROCESSNUM)
				.Equals.Value.EndQuery;

		private static readonly IModifierQuery _deleteBundleObjectsForContentComposerProcess =
			Delete<itemdataxccbundleobject>.Where.Column(itemdataxccbundleobject.Columns.CCPROCESSNUM)
				.Equals.Value.EndQuery;

		private static readonly IQuery _getDocumentsForContentComposerProcess =
			Select.From<itemdataxccbundleobject>()
				.Where.Column(itemdataxccbundleobject.Columns.CCPROCESSNUM)
				.Equals.Value.EndQuery;

		private Meldanix.ISession _session;
	}
}
