/*
 * Wraps one DatabaseContext with fixed queries over media, media files, item pages, disk-group
 * platters, providers and scheduler jobs, and runs them on request. Each query is built once, as a
 * static field, with the fluent Select or Update builder, and is shared by every instance; the
 * public methods only pass their arguments to _context.Execute. Row results come back as
 * AggregateDataObject and are mapped to typed objects with GetDataObject<T> where one table's
 * columns are read. Single-row lookups keep the first row, list lookups return the mapped
 * sequence, and the update methods return the long that Execute yields.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MediaProviderContext : IMediaProviderContext
    {
        /// <summary>
        /// Set once by the constructor and used by every query method; instances hold no other
        /// state.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal, so code outside this assembly gets instances through the Create overloads.
        /// </summary>
        internal MediaProviderContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext from the data source name and hands it to the other Create
        /// overload.
        /// </summary>
        public static IMediaProviderContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMediaProviderContext Create(DatabaseContext context)
        {
            return new MediaProviderContext(context);
        }

        /// <summary>
        /// Returns the joined rows unmapped, because each row carries columns from mpmedia,
        /// mpmediafile, itemdatapage and diskgroup together.
        /// </summary>
        public IEnumerable<AggregateDataObject> MediaQueryByStatus(long status)
        {
            return _context.Execute(_mediaQueryByStatus, status);
        }

        /// <summary>
        /// Select is deferred, so FirstOrDefault maps only the first matching row; when no row
        /// matches, the result is the type's default.
        /// </summary>
        public mpmediafile MediaFileQueryByMediaNum(long mediaNum)
        {
            return _context.Execute(_mediaFileQueryByMediaNum, mediaNum).Select(x => x.GetDataObject<mpmediafile>()).FirstOrDefault();
        }

        /// <summary>
        /// The mapping to physicalplatter runs lazily as the caller enumerates, giving one object
        /// per row whose DISKGROUPNUM equals diskGroupNum.
        /// </summary>
        public IEnumerable<physicalplatter> PhysicalPlatterQueryBydgNum(long diskGroupNum)
        {
            return _context.Execute(_physicalPlatterQueryBydgNum, diskGroupNum).Select(x => x.GetDataObject<physicalplatter>());
        }

        /// <summary>
        /// The itemNum argument is matched against itemdatapage.ITEMNUM, and only the first row is
        /// mapped.
        /// </summary>
        public itemdatapage ItemdataQueryBydgNum(long itemNum)
        {
            return _context.Execute(_itemdataQueryBydgNum, itemNum).Select(x => x.GetDataObject<itemdatapage>()).FirstOrDefault();
        }

        /// <summary>
        /// documentID is matched against itemdata.ITEMNUM, and that item's type leads through
        /// mpproviderlibrary to its provider. The first row is returned unmapped because it mixes
        /// provider and library columns.
        /// </summary>
        public AggregateDataObject QueryUserLicenseKeyAndProviderLibraryByDocID(long documentID)
        {
            return _context.Execute(_queryUserLicenseKeyAndProviderLibraryByDocID, documentID).FirstOrDefault();
        }

        /// <summary>
        /// docTypeID is matched against mpproviderlibrary.ITEMTYPENUM. If several library rows link
        /// the type to providers, the first row returned is used.
        /// </summary>
        public mpprovider QueryProviderByDocTypeID(long docTypeID)
        {
            return _context.Execute(_queryProviderByDocTypeID, docTypeID).Select(x => x.GetDataObject<mpprovider>()).FirstOrDefault();
        }

        /// <summary>
        /// Of the provider queries here, this is the only one that also selects MPAUTHNAME.
        /// </summary>
        public mpprovider QueryProviderByID(long providerID)
        {
            return _context.Execute(_queryProviderByID, providerID).Select(x => x.GetDataObject<mpprovider>()).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same filter as QueryProviderByDocTypeID, but keeps the row unmapped so that
        /// MPLIBRARYNAME is available alongside the provider columns.
        /// </summary>
        public AggregateDataObject QueryUserLicenseKeyAndProviderLibraryByDocTypeID(long docTypeID)
        {
            return _context.Execute(_queryUserLicenseKeyAndProviderLibraryByDocTypeID, docTypeID).FirstOrDefault();
        }

        /// <summary>
        /// The inner joins drop any media that lacks a media file, an item page or a disk group, so
        /// a media appears only when the whole chain exists. A media with two files yields two
        /// rows. The single Value placeholder receives the status argument.
        /// </summary>
        private static IQuery _mediaQueryByStatus = Select
             .Columns(
                 mpmedia.Columns.MPMEDIANUM,
                 mpmedia.Columns.EXTERNALMEDIAID,
                 mpmedia.Columns.STATUS,
                 mpmedia.Columns.FLAGS,
                 mpmediafile.Columns.ITEMNUM,
                 itemdatapage.Columns.FILEPATH,
                 diskgroup.Columns.DISKGROUPTYPE)
             .From<mpmedia>()
                     .InnerJoin<mpmediafile>()
                     .On.Column(mpmediafile.Columns.MPMEDIANUM)
                     .Equals.Column(mpmedia.Columns.MPMEDIANUM)
                     .InnerJoin<itemdatapage>()
                     .On.Column(itemdatapage.Columns.ITEMNUM)
                     .Equals.Column(mpmediafile.Columns.ITEMNUM)
                     .InnerJoin<diskgroup>()
                     .On.Column(diskgroup.Columns.DISKGROUPNUM)
                     .Equals.Column(itemdatapage.Columns.DISKGROUPNUM)
                     .Where.Column(mpmedia.Columns.STATUS)
                     .Equals.Value
                     .EndQuery;

        /// <summary>
        /// This lookup and the next two give no Columns list and compare one column with the value
        /// passed to Execute.
        /// </summary>
        private static IQuery _mediaFileQueryByMediaNum = Select
            .From<mpmediafile>()
            .Where.Column(mpmediafile.Columns.MPMEDIANUM)
            .Equals.Value
            .EndQuery;

        private static IQuery _physicalPlatterQueryBydgNum = Select
            .From<physicalplatter>()
            .Where.Column(physicalplatter.Columns.DISKGROUPNUM)
            .Equals.Value
            .EndQuery;

        private static IQuery _itemdataQueryBydgNum = Select
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.ITEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Links mpprovider to mpproviderlibrary by provider number, then to itemdata by item type,
        /// and filters on itemdata.ITEMNUM. Unlike the doc-type variant, it does not select FLAGS.
        /// </summary>
        private static readonly IQuery _queryUserLicenseKeyAndProviderLibraryByDocID = Select
            .Columns(mpprovider.Columns.MPPASSWORD, mpprovider.Columns.INITVECTORDATA, mpprovider.Columns.CRYPTOTYPE, mpprovider.Columns.MPVENDOR, mpprovider.Columns.MPSERVICEADDRESS, mpprovider.Columns.MPPROVIDERNAME, mpproviderlibrary.Columns.MPLIBRARYNAME)
            .From<mpprovider>()
            .InnerJoin<mpproviderlibrary>()
            .On.Column(mpprovider.Columns.MPPROVIDERNUM)
            .Equals.Column(mpproviderlibrary.Columns.MPPROVIDERNUM)
            .InnerJoin<itemdata>()
            .On.Column(itemdata.Columns.ITEMTYPENUM)
            .Equals.Column(mpproviderlibrary.Columns.ITEMTYPENUM)
            .Where.Column(itemdata.Columns.ITEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins mpproviderlibrary only to filter on ITEMTYPENUM. No library column is selected, so
        /// the row maps to mpprovider.
        /// </summary>
        private static readonly IQuery _queryProviderByDocTypeID = Select
            .Columns(mpprovider.Columns.MPPASSWORD, mpprovider.Columns.INITVECTORDATA, mpprovider.Columns.CRYPTOTYPE, mpprovider.Columns.MPVENDOR, mpprovider.Columns.MPSERVICEADDRESS, mpprovider.Columns.MPPROVIDERNAME, mpprovider.Columns.FLAGS)
            .From<mpprovider>()
            .InnerJoin<mpproviderlibrary>()
            .On.Column(mpprovider.Columns.MPPROVIDERNUM)
            .Equals.Column(mpproviderlibrary.Columns.MPPROVIDERNUM)
            .Where.Column(mpproviderlibrary.Columns.ITEMTYPENUM)
            .Equals.Value
            .EndQuery;

        private static readonly IQuery _queryProviderByID = Select
            .Columns(mpprovider.Columns.MPAUTHNAME, mpprovider.Columns.MPPASSWORD, mpprovider.Columns.INITVECTORDATA, mpprovider.Columns.CRYPTOTYPE, mpprovider.Columns.MPVENDOR, mpprovider.Columns.MPSERVICEADDRESS, mpprovider.Columns.MPPROVIDERNAME, mpprovider.Columns.FLAGS)
            .From<mpprovider>()
            .Where.Column(mpprovider.Columns.MPPROVIDERNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Same join and filter as _queryProviderByDocTypeID, with MPLIBRARYNAME added to the
        /// selected columns.
        /// </summary>
        private static readonly IQuery _queryUserLicenseKeyAndProviderLibraryByDocTypeID = Select
            .Columns(mpprovider.Columns.MPPASSWORD, mpprovider.Columns.INITVECTORDATA, mpprovider.Columns.CRYPTOTYPE, mpprovider.Columns.MPVENDOR, mpprovider.Columns.MPSERVICEADDRESS, mpprovider.Columns.MPPROVIDERNAME, mpprovider.Columns.FLAGS, mpproviderlibrary.Columns.MPLIBRARYNAME)
            .From<mpprovider>()
            .InnerJoin<mpproviderlibrary>()
            .On.Column(mpprovider.Columns.MPPROVIDERNUM)
            .Equals.Column(mpproviderlibrary.Columns.MPPROVIDERNUM)
            .Where.Column(mpproviderlibrary.Columns.ITEMTYPENUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Arguments pair with the Value placeholders in order. externalMediaID and status fill the
        /// two Set columns, and mediaNum fills the Where. Reordering either the parameters or the
        /// Set columns changes which column gets which value.
        /// </summary>
        public long QueryUpdateMediaExternalIDAndStatus(string externalMediaID, long status, long mediaNum)
        {
            return _context.Execute(_queryUpdateMediaExternalIDAndStatus, externalMediaID, status, mediaNum);
        }

        public long QueryUpdateMediaStatus(long status, long mediaNum)
        {
            return _context.Execute(_queryUpdateMediaStatus, status, mediaNum);
        }

        public long QueryUpdateExternalMediaID(string externalMediaID, long mediaNum)
        {
            return _context.Execute(_queryUpdateExternalMediaID, externalMediaID, mediaNum);
        }

        /// <summary>
        /// Same positional pairing: diskGroupNum, logicalPlatterNum and filePath set the three
        /// columns, and itemNum picks the row.
        /// </summary>
        public long QueryUpdateItemDataPage(long diskGroupNum, long logicalPlatterNum, string filePath, long itemNum)
        {
            return _context.Execute(_queryUpdateItemDataPage, diskGroupNum, logicalPlatterNum, filePath, itemNum);
        }

        /// <summary>
        /// Each mpmedia update filters on MPMEDIANUM alone, so it touches only the rows with that
        /// media number.
        /// </summary>
        private static IModifierQuery _queryUpdateMediaExternalIDAndStatus = Update<mpmedia>
            .Set
            .Column(mpmedia.Columns.EXTERNALMEDIAID)
            .Equals
            .Value
            .Column(mpmedia.Columns.STATUS)
            .Equals
            .Value
            .Where
            .Column(mpmedia.Columns.MPMEDIANUM)
            .Equals.Value.EndQuery;

        private static IModifierQuery _queryUpdateMediaStatus = Update<mpmedia>
            .Set
            .Column(mpmedia.Columns.STATUS)
            .Equals
            .Value
            .Where
            .Column(mpmedia.Columns.MPMEDIANUM)
            .Equals.Value.EndQuery;

        private static IModifierQuery _queryUpdateExternalMediaID = Update<mpmedia>
            .Set
            .Column(mpmedia.Columns.EXTERNALMEDIAID)
            .Equals
            .Value
            .Where
            .Column(mpmedia.Columns.MPMEDIANUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// Rewrites an item page's disk group, logical platter and file path together in one
        /// statement, keyed by ITEMNUM.
        /// </summary>
        private static IModifierQuery _queryUpdateItemDataPage = Update<itemdatapage>
            .Set
            .Column(itemdatapage.Columns.DISKGROUPNUM)
            .Equals
            .Value
            .Column(itemdatapage.Columns.LOGICALPLATTERNUM)
            .Equals
            .Value
            .Column(itemdatapage.Columns.FILEPATH)
            .Equals
            .Value
            .Where
            .Column(itemdatapage.Columns.ITEMNUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// Yields one schedulerjob per job whose task has the given SCHEDTASKTYPE. Only four
        /// schedulerjob columns are read.
        /// </summary>
        public IEnumerable<schedulerjob> GetSchedulerJobForTaskType(long taskType)
        {
            return _context.Execute(_getSchedulerJobForTaskType, taskType).Select(x => x.GetDataObject<schedulerjob>());
        }

        /// <summary>
        /// The join to schedulertask exists only to filter on its type; no schedulertask column is
        /// selected.
        /// </summary>
        private static readonly IQuery _getSchedulerJobForTaskType = Select
            .Columns(schedulerjob.Columns.SCHEDJOBNUM, schedulerjob.Columns.SCHEDTASKNUM, schedulerjob.Columns.SCHEDULENUM, schedulerjob.Columns.JOBSTATUS)
            .From<schedulerjob>()
            .InnerJoin<schedulertask>()
            .On.Column(schedulertask.Columns.SCHEDTASKNUM)
            .Equals.Column(schedulerjob.Columns.SCHEDTASKNUM)
            .Where.Column(schedulertask.Columns.SCHEDTASKTYPE)
            .Equals.Value
            .EndQuery;
    }
}
