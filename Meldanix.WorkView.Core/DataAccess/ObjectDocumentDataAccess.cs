/*
 * Reads the rows that link stored documents, keyed by item number, to objects from a data source
 * named on each call. Query fields built once serve the counting, the lookup of referencing
 * objects, the grouping by class and the document fetches. Each method checks its arguments, opens
 * a new database context through the base class and runs one query with values bound in
 * placeholder order. It then counts rows, collects IDs or wraps each link row in an ObjectDocument
 * that carries the injected document provider. GetDocumentsFor instead builds a dynamic query on
 * each call, using a system property to choose its sort order.
 */
namespace Meldanix.WorkView.Core.DataAccess
{
	using System.Data;
	using System.Collections.Generic;
	using System;
	using Meldanix.Common;
	using Meldanix.Providers;
	using FenteLor;
	using Meldanix.WorkView.Data;
	using Meldanix.Data;
	using Meldanix.Common.Core;
	using Meldanix.Data.StaticQuery;
	using Meldanix.WorkView.Providers;
	using Meldanix.WorkView.Services;
	using Dynamic = Meldanix.Data.DynamicQuery;
	using DocumentStatus = Meldanix.DocumentStatus;
	using Enum = System.Enum;
	using ObjFolderSortType = StaticFolderSort; 
	using Guard = Meldanix.Common.Guard;

	/// <summary>
	/// Typed on rmobjectdocuments; the only state kept between calls is the two injected providers
	/// and the query fields.
	/// </summary>
	internal class ObjectDocumentDataAccess : DataAccessBase<rmobjectdocuments>, IObjectDocumentDataAccess
	{
		private readonly IDocumentProvider _documentProvider;
		private readonly ISystemPropertyProvider _systemPropertyProvider;

		#region Query Objects

		/// <summary>
		/// Binds one value, the item number; the inner join keeps only link rows whose object row
		/// exists.
		/// </summary>
		private IQuery _getDocumentByDocumentId = Select.From<rmobjectdocuments>()
			.InnerJoin<rmobject>().On.Column(rmobjectdocuments.Columns.OBJECTID).Equals.Column(rmobject.Columns.OBJECTID)
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Binds the item number first and then the object's active status, in that order.
		/// </summary>
		private IQuery _getDocumentByDocumentIdAndActiveStatus = Select.From<rmobjectdocuments>()
			.InnerJoin<rmobject>().On.Column(rmobjectdocuments.Columns.OBJECTID).Equals.Column(rmobject.Columns.OBJECTID)
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.And.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
			.EndQuery;

		/// <summary>
		/// Binds the item number and then the active status; only the link part of each row is read
		/// by its caller.
		/// </summary>
		private IQuery _getActiveDocReferencesQuery = Select.From<rmobjectdocuments>()
			.LeftOuterJoin<rmobject>().On.Column(rmobjectdocuments.Columns.OBJECTID).Equals.Column(rmobject.Columns.OBJECTID)
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.And.Column(rmobject.Columns.ACTIVESTATUS).Equals.Value
			.EndQuery;

		/// <summary>
		/// Reads link rows by item number alone, with no join, so object status is not considered.
		/// </summary>
		private IQuery _getDocReferencesQuery = Select.From<rmobjectdocuments>()
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private IQuery _getAllDocuments = Select.From<rmobjectdocuments>()
			.EndQuery;

		private IQuery _getDocumentsById = Select.From<rmobjectdocuments>()
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Starts from the object table but returns only link columns, filtering on the object's
		/// class rather than the link row's class; binds the item number and then the class ID.
		/// </summary>
		private IQuery _getDocumentsQuery = Select
			.Columns(rmobjectdocuments.Columns.All)
			.From<rmobject>()
			.LeftOuterJoin<rmobjectdocuments>().On.Column(rmobject.Columns.OBJECTID).Equals.Column(rmobjectdocuments.Columns.OBJECTID)
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.And.Column(rmobject.Columns.CLASSID).Equals.Value
			.EndQuery;

		/// <summary>
		/// The status filter is the constant 0 written into the query, so the caller binds only the
		/// item number; distinct rows mean one row per class, ordered by class ID.
		/// </summary>
		private IQuery _getDistinctClassIdAndName = Select
		    .Distinct.Columns(rmclass.Columns.CLASSID, rmclass.Columns.CLASSNAME)
			.From<rmobjectdocuments>()
			.InnerJoin<rmobject>().On.Column(rmobject.Columns.OBJECTID).Equals.Column(rmobjectdocuments.Columns.OBJECTID)
		    .InnerJoin<rmclass>().On.Column(rmobject.Columns.CLASSID).Equals.Column(rmclass.Columns.CLASSID)
			.Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
			.And.Column(rmobject.Columns.ACTIVESTATUS).Equals.ConstantValue(0)
            .OrderAscendingBy.Column(rmclass.Columns.CLASSID)
			.EndQuery;

	    /// <summary>
	    /// Not distinct, so there is one row per matching link and an object linked twice to the
	    /// same item appears twice; rows come back ordered by class ID.
	    /// </summary>
	    private IQuery _getClassIdAndObjectId = Select
	        .Columns(rmobject.Columns.CLASSID, rmobject.Columns.OBJECTID)
	        .From<rmobjectdocuments>()
	        .InnerJoin<rmobject>().On.Column(rmobject.Columns.OBJECTID).Equals.Column(rmobjectdocuments.Columns.OBJECTID)
	        .Where.Column(rmobjectdocuments.Columns.ITEMNUM).Equals.Value
	        .And.Column(rmobject.Columns.ACTIVESTATUS).Equals.ConstantValue(0)
	        .OrderAscendingBy.Column(rmobject.Columns.CLASSID)
	        .EndQuery;

		#endregion

        public ObjectDocumentDataAccess(IDBCommandDataAccess dbCommandDataAccess, IDocumentProvider documentProvider,
            ISystemPropertyProvider systemPropertyProvider)
            : base(dbCommandDataAccess)
        {
            // Both providers are kept for later calls, so a null one fails here rather than on
            // first use.
            Guard.VerifyArgumentNotNull(documentProvider, nameof(documentProvider));
            Guard.VerifyArgumentNotNull(systemPropertyProvider, nameof(systemPropertyProvider));

            _documentProvider = documentProvider;
            _systemPropertyProvider = systemPropertyProvider;
		}

		/// <summary>
		/// Returns how many link rows match, not how many distinct objects, so two links from one
		/// object to the same document count as two.
		/// </summary>
		public long GetDocumentCount(string dataSourceName, long documentId, bool activeStatusOnly)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);

		    if (activeStatusOnly)
		    {
		        return context.ExecuteCount(_getDocumentByDocumentIdAndActiveStatus, documentId, ObjectStatus.Active);
		    }

		    return context.ExecuteCount(_getDocumentByDocumentId, documentId);
		}

        /// <summary>
        /// Gathers the object IDs that link to the document, without repeats and in first-seen
        /// order; for rows with object IDs 5, 7, 5 the result is [5, 7].
        /// </summary>
        public IList<long> GetDocumentReferences(string dataSourceName, long documentId, bool activeStatusOnly)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentGreaterThanZero(documentId, "documentId");

            DatabaseContext context = GetNewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> aggData;

            if (activeStatusOnly)
            {
                aggData = context.Execute(_getActiveDocReferencesQuery, documentId, ObjectStatus.Active);
            }
            else
            {
                aggData = context.Execute(_getDocReferencesQuery, documentId);
            }

            List<long> uniqueObjectIdList = new List<long>();
            foreach (AggregateDataObject aggObj in aggData)
            {
                rmobjectdocuments doc = aggObj.GetDataObject<rmobjectdocuments>();
                // List.Contains scans the whole list, so removing repeats costs time that grows
                // with the square of the row count.
                if (!uniqueObjectIdList.Contains(doc.objectid))
                    uniqueObjectIdList.Add(doc.objectid);
            }

            return uniqueObjectIdList;
        }

	    /// <summary>
	    /// Groups the IDs of active objects linked to the item by class; rows (10,1), (10,2),
	    /// (12,3) as (class, object) give {10: [1, 2], 12: [3]}.
	    /// </summary>
	    public IDictionary<long, IList<long>> GetObjectsAttachedToItemnum(string dataSourceName, long itemnum)
	    {
	        Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

	        var context = GetNewDatabaseContext(dataSourceName);

	        var classIdObjectIdMapping = new Dictionary<long, IList<long>>();
	        var dataTable = context.ExecuteDataTable(_getClassIdAndObjectId, itemnum);

	        foreach (DataRow documentRow in dataTable.Rows)
	        {
	            //Get objects associated to the current document
	            if (string.IsNullOrEmpty(Convert.ToString(documentRow["classid"]))) continue;

	            var classId = Convert.ToInt64(documentRow["classid"]);
	            if (string.IsNullOrEmpty(Convert.ToString(documentRow["objectid"]))) continue;

	            var objectId = Convert.ToInt64(documentRow["objectid"]);
	            IList<long> objectIds;
	            // Objects keep the row order within each class, and one object can appear more
	            // than once because the query is not distinct.
	            if (classIdObjectIdMapping.TryGetValue(classId, out objectIds))
	            {
	                objectIds.Add(objectId);
	                classIdObjectIdMapping[classId] = objectIds;
	            }
	            else
	            {
	                objectIds = new List<long>();
	                objectIds.Add(objectId);

	                classIdObjectIdMapping.Add(classId, objectIds);
	            }
	        }

	        return classIdObjectIdMapping;
	    }

        /// <summary>
        /// Returns the distinct class IDs of active objects linked to the item and gives their
        /// names through classNames, both ordered by class ID.
        /// </summary>
        public IList<long> GetClassesAssociatedToItemnum(string dataSourceName, long itemnum, out List<string> classNames)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var context = GetNewDatabaseContext(dataSourceName);

            var classIds = new List<long>();
            classNames = new List<string>();
            var dataTable = context.ExecuteDataTable(_getDistinctClassIdAndName, itemnum);

            // A row adds to each list only when that column is non-empty, so the two lists match
            // by index only when every row has both values.
            foreach (DataRow documentRow in dataTable.Rows)
            {
                if (!string.IsNullOrEmpty(Convert.ToString(documentRow["classid"])))
                {
                    var classId = Convert.ToInt64(documentRow["classid"]);
                    classIds.Add(classId);
                }

                if (!string.IsNullOrEmpty(Convert.ToString(documentRow["classname"])))
                {
                    var className = documentRow["classname"] as string;
                    classNames.Add(className);
                }
            }

            return classIds;
        }

		/// <summary>
		/// Both IDs must be positive; the values are bound as document ID and then class ID, the
		/// order of the query's placeholders.
		/// </summary>
		public ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId, long classId)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		    Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyArgumentGreaterThanZero(classId, nameof(classId));

            var context = GetNewDatabaseContext(dataSourceName);

			var objectDocuments = new CoreObjectList<IObjectDocument>();

			var aggObjDocs = context.Execute(_getDocumentsQuery, documentId, classId);

            foreach (AggregateDataObject aggObj in aggObjDocs)
			{
				objectDocuments.Add(new ObjectDocument(dataSourceName, aggObj.GetDataObject<rmobjectdocuments>(), _documentProvider));
			}
			return objectDocuments;
		}

	    public ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId)
	    {
	        Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
	        Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
	        // Maps each row through CreateObjectDocument, so each document is tied to this data
	        // source and the shared document provider.
	        return DBCommandDataAccess.GetDataObjects(dataSourceName, _getDocumentsById, aggObj => CreateObjectDocument(dataSourceName, aggObj), documentId);
	    }

		public ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName)
		{
		    Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Runs with no filter and no bound values, returning every link row in the data
            // source.
            return DBCommandDataAccess.GetDataObjects(dataSourceName, _getAllDocuments, aggObj => CreateObjectDocument(dataSourceName, aggObj));
	    }

        /// <summary>
        /// Returns the documents linked to one object, keeping only items whose status equals
        /// DocumentStatus.Active, in the order the StaticFolderSort system property names.
        /// </summary>
        public ICoreObjectList<IObjectDocument> GetDocumentsFor( string dataSourceName, long objectId )
        {
            Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
			Guard.VerifyArgumentGreaterThanZero( objectId, nameof( objectId ) );

            Dynamic.DynamicQuery query = new Dynamic.DynamicQuery();
            Dynamic.Select select = Dynamic.Select.Columns( rmobjectdocuments.Columns.OBJECTDOCUMENTID, rmobjectdocuments.Columns.OBJECTID,
               rmobjectdocuments.Columns.ITEMNUM, rmobjectdocuments.Columns.CLASSID, itemdata.Columns.ITEMNAME, itemdata.Columns.ITEMDATE ).From<rmobjectdocuments>().End;
            query.Add( select );

            Dynamic.IDynamicJoin join = Dynamic.InnerJoin.With<itemdata>().On.Column( rmobjectdocuments.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM ).End;
            query.Add( join );

            // The two Where parts take their values in the order they are added: the object ID
            // first, then the item status.
            Dynamic.Where where = Dynamic.Where.Column( rmobjectdocuments.Columns.OBJECTID ).Equals.Value.End;
            query.Add( where );

            Dynamic.Where where2 = Dynamic.Where.Column( itemdata.Columns.STATUS ).Equals.Value.End;
            query.Add( where2 );

            // Asks for the StaticFolderSort property with FiledChronological_Ascending as the
            // fallback argument and converts the number with Enum.ToObject, so a number that
            // matches no case adds no order clause.
            var sortType = (ObjFolderSortType) Enum.ToObject( typeof( ObjFolderSortType ),
                _systemPropertyProvider.GetSystemProperty(dataSourceName, "StaticFolderSort", (long) ObjFolderSortType.FiledChronological_Ascending ));

            switch( sortType )
            {
                case ObjFolderSortType.DateScanned_Ascending:
                    Dynamic.Order orderDateModAsc = Dynamic.Order.AscendingBy.Column( itemdata.Columns.DATESTORED ).End;
                    query.Add( orderDateModAsc );
                    break;
                case ObjFolderSortType.DateScanned_Descending:
                    Dynamic.Order orderDateModDesc = Dynamic.Order.DescendingBy.Column( itemdata.Columns.DATESTORED ).End;
                    query.Add( orderDateModDesc );
                    break;
                case ObjFolderSortType.Date_Ascending:
                    Dynamic.Order orderDateAsc = Dynamic.Order.AscendingBy.Column( itemdata.Columns.ITEMDATE ).End;
                    query.Add( orderDateAsc );
                    break;
                case ObjFolderSortType.Date_Descending:
                    Dynamic.Order orderDateDesc = Dynamic.Order.DescendingBy.Column( itemdata.Columns.ITEMDATE ).End;
                    query.Add( orderDateDesc );
                    break;
                case ObjFolderSortType.Alphabetical_Ascending:
                    Dynamic.Order order1 = Dynamic.Order.AscendingBy.Column( itemdata.Columns.ITEMNAME ).End;
                    query.Add( order1 );
                    break;
                case ObjFolderSortType.Alphabetical_Descending:
                    Dynamic.Order order2 = Dynamic.Order.DescendingBy.Column( itemdata.Columns.ITEMNAME ).End;
                    query.Add( order2 );
                    break;
                // Filing order is the order of the link row's own ID, so ascending lists documents
                // in the order they were linked.
                case ObjFolderSortType.FiledChronological_Ascending:
                    Dynamic.Order order3 = Dynamic.Order.AscendingBy.Column( rmobjectdocuments.Columns.OBJECTDOCUMENTID ).End;
                    query.Add( order3 );
                    break;
                case ObjFolderSortType.FiledChronological_Descending:
                    Dynamic.Order order4 = Dynamic.Order.DescendingBy.Column( rmobjectdocuments.Columns.OBJECTDOCUMENTID ).End;
                    query.Add( order4 );
                    break;
            }

            // Compiled only after every part has been added, because the select, join, filters and
            // order make up the statement.
            IQuery compiled = query.Compile();

            DatabaseContext context = GetNewDatabaseContext( dataSourceName );

            CoreObjectList<IObjectDocument> objectDocuments = new CoreObjectList<IObjectDocument>();
            // Only the link part of each row goes into ObjectDocument; the item name and date
            // selected from itemdata are not passed on here.
            foreach( AggregateDataObject aggObj in context.Execute( compiled, objectId, DocumentStatus.Active ) )
            {
                objectDocuments.Add( new ObjectDocument( dataSourceName, aggObj.GetDataObject<rmobjectdocuments>(), _documentProvider ) );
            }
            return objectDocuments;
        }

        #region Object Mapping

        /// <summary>
        /// Shared row mapper for the GetDocuments overloads that go through DBCommandDataAccess.
        /// </summary>
        private IObjectDocument CreateObjectDocument(string dataSourceName, AggregateDataObject aggObj)
        {
            return new ObjectDocument(dataSourceName, aggObj.GetDataObject<rmobjectdocuments>(), _documentProvider  );
        }

		#endregion
	}
}
