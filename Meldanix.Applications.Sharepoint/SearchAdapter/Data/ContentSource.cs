/*
 * Maps content sources, their content rows and a tree of last-modified records to typed wrappers,
 * and reads, writes and deletes them. ContentSource wraps a contentsource row and keeps a static
 * cache of all sources, which is reloaded through ContentSourceDataAccess whenever a requested ID
 * is not in it. ContentSourceDataAccess builds a where clause or a fluent query for each call and
 * runs it through a fresh DataOperation. Several reads left-join contentlastmod onto
 * contentsrccontent so that each Content carries its top-level last-modified record. The
 * last-modified records link to a parent by ID: deletes walk that tree downward, breadth-first,
 * and timestamp updates walk it upward toward the root.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data.StaticQuery;
namespace Meldanix.Applications.Sharepoint.SearchAdapter.Data
{
    using Operator = Meldanix.Data.Operator;
    using Connector = Meldanix.Data.Connector;
    using OrderType = Meldanix.Data.Legacy.OrderType;

    /// <summary>
    /// Wraps one contentsource data object. Each property reads or writes a column of
    /// base.dataObject directly, so changes take effect only when the object is later inserted or
    /// updated through a DataOperation.
    /// </summary>
    [ElementClass()]
    public class ContentSource : DataObjectContainer<contentsource>, IDataIndexed,
        IDataIndexedById, IDataIndexedByName
    {

        /// <summary>
        /// Shared by every instance and every caller in the process. FromID replaces it as a whole
        /// list and never patches single entries.
        /// </summary>
        private static ContentSourceList _contentSourceCache;

        #region ****CONSTRUCTORS****

        public ContentSource()
        { }

        /// <summary>
        /// Sets only the name column, so ID keeps its default until it is assigned.
        /// </summary>
        public ContentSource(string name)
        {
            base.dataObject.ctsourcename = name;
        }
        #endregion

        #region ****FIELDS****

        [ElementField]
        public long ID
        {
            get { return base.dataObject.ctsourcenum; }
            set { base.dataObject.ctsourcenum = value; }
        }

        [ElementField]
        public string Name
        {
            get { return base.dataObject.ctsourcename; }
            set { base.dataObject.ctsourcename = value; }
        }

        /// <summary>
        /// The getter turns the stored megabyte count into bytes: a stored 5 reads as 5 * 1048576 =
        /// 5242880. The setter writes the value unchanged, so assigning 5 and reading back gives
        /// 5242880.
        /// </summary>
        public long MaxFullTextImageSizeAllowed
        {
            get { return base.dataObject.maxdocsizetocrawl * 1048576; }
            set { base.dataObject.maxdocsizetocrawl = value; }
        }

        /// <summary>
        /// Falls back to All whenever the stored number is not a defined member of
        /// FullTextImagesMode. An unexpected value in the table therefore reads as All rather than
        /// as an unnamed enum value.
        /// </summary>
        public FullTextImagesMode FullTextImagesMode
        {
            get
            {
                FullTextImagesMode retValue = FullTextImagesMode.All;

                if (Enum.IsDefined(typeof(FullTextImagesMode), base.dataObject.fulltextoptions))
                {
                    retValue = (FullTextImagesMode)base.dataObject.fulltextoptions;
                }

                return retValue;
            }
            set { base.dataObject.fulltextoptions = (long)value; }
        }

        #endregion

        #region ****METHODS****

        /// <summary>
        /// Reloads the whole cache when it is empty or lacks the ID, then looks the ID up again.
        /// The reload passes true, so the source with number 99 is cached too. An ID that is not in
        /// the table makes every call query the database again and returns whatever Find yields for
        /// a miss.
        /// </summary>
        internal static ContentSource FromID(long contentSourceID, Session _session)
        {
            if (_contentSourceCache == null || _contentSourceCache.Find(contentSourceID) == null)
            {
                ContentSourceDataAccess csda = new ContentSourceDataAccess(_session);
                _contentSourceCache = csda.GetAllContentSources(true);
            }
            return _contentSourceCache.Find(contentSourceID);
        }
        #endregion

    }

    /// <summary>
    /// Serialize emits one "item" element per source inside a "container" list. Each item carries
    /// only the ID as a string, so a list holding sources 3 and 7 yields two items with id "3" and
    /// id "7".
    /// </summary>
    public class ContentSourceList : DataObjectList<ContentSource>
    {
        public ElementList Serialize()
        {
            ElementList retValue = new ElementList("container");
            for (int i = 0; i < this.Count; i++)
            {
                PropertyBag bag = new PropertyBag();
                bag.Add("id", this[i].ID.ToString());
                Element e = new Element("item", bag);
                retValue.Add(e);
            }

            return retValue;
        }
    }

    /// <summary>
    /// Each method asks the base class for a new DataOperation, so no connection state is kept
    /// between calls. The Session constructor uses only the session's data source name.
    /// </summary>
    public class ContentSourceDataAccess : DataAccessBase
    {
        #region ****CONSTRUCTORS/OVERRIDES****

        public ContentSourceDataAccess(string dataSource)
            : base(dataSource)
        {
        }

        public ContentSourceDataAccess(Session session)
            : base(session.DataSourceName)
        {
        }

        #endregion
        /// <summary>
        /// With showSystem false, the where clause drops the row whose number is 99 through
        /// NotEqual. With true, every row comes back unfiltered.
        /// </summary>
        internal ContentSourceList GetAllContentSources(bool showSystem)
        {
            DataOperation dop = base.NewDataOperation();
            if (!showSystem)
            {
                WhereClause wc = new WhereClause();
                wc.Add(contentsource.Columns.CTSOURCENUM, 99, Operator.NotEqual);
                return dop.SelectList<ContentSourceList>(wc);
            }
            else
            {
                return dop.SelectList<ContentSourceList>();
            }
        }
        internal ContentSource GetContentSource(long ctSourceNum)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // The match is on the source number alone, so at most the single record Select returns
            // is given back.
            wc.Add(contentsource.Columns.CTSOURCENUM, ctSourceNum);
            return dop.Select<ContentSource>(wc);
        }

        internal Content GetContent(long ctSourceCtNum)
        {
            // The join keeps only last-modified rows with parent 0, so the attached record is the
            // top-level one for the same object ID and type. Being a left outer join, it still
            // returns the content row when no such record exists.
            var agg = Select
                .Columns(
                    contentlastmod.Columns.LASTMODIFIED,
                    contentlastmod.Columns.CTLASTMODIFIEDNUM,
                    contentsrccontent.Columns.All)
                .From<contentsrccontent>()
                .LeftOuterJoin<contentlastmod>().On
                    .Column(contentsrccontent.Columns.OBJECTID).Equals.Column(contentlastmod.Columns.OBJECTID)
                    .And.Column(contentsrccontent.Columns.OBJECTTYPE).Equals.Column(contentlastmod.Columns.OBJECTTYPE)
                    .And.Column(contentlastmod.Columns.PARENTLASTMODID).Equals.ConstantValue(0)
                .Where.Column(contentsrccontent.Columns.CTSOURCECTNUM).Equals.ConstantValue(ctSourceCtNum).EndQuery
                .Execute(NewDataOperation());

            // One aggregate row yields both objects. The content is filtered here by its own
            // content number, CTSOURCECTNUM, not by the source number.
            var cont = agg.GetDataObject<contentsrccontent>().As<Content>();
            cont.ContentLastMod = agg.GetDataObject<contentlastmod>().As<ContentLastModified>();
            return cont;
        }

        internal Content GetContent(long objectID, long typeID, long contentSourceID)
        {
            // Filters by source but never by master flag, because useMasterFilter is false.
            return GetContent(objectID, typeID, contentSourceID, false, false);
        }
        internal Content GetContent(long objectID, long typeID, bool master)
        {
            // Passing -1 switches the source filter off, since the private overload adds it only
            // for numbers above 0. The master flag is then matched against master.
            return GetContent(objectID, typeID, -1, true, master);
        }
        private Content GetContent(long objectID, long typeID, long contentSourceID, bool useMasterFilter, bool master)
        {
            WhereClause wc = new WhereClause();
            wc.Add(contentsrccontent.Columns.OBJECTID, objectID, Connector.And);
            wc.Add(contentsrccontent.Columns.OBJECTTYPE, typeID, Connector.And);

            // Any source number of 0 or below, including the -1 sent by the master overload, means
            // all sources.
            if (contentSourceID > 0)
            {
                wc.Add(contentsrccontent.Columns.CTSOURCENUM, contentSourceID);

            }

            if (useMasterFilter)
            {
                // Convert.ToInt64 stores the flag as 1 for true and 0 for false, so master false
                // selects non-master rows.
                wc.Add(contentsrccontent.Columns.MASTERFLAG, Convert.ToInt64(master));
            }
            DataOperation dop = base.NewDataOperation();
            return dop.Select<Content>(wc);
        }

        internal ContentList GetContentList(long contentSourceID)
        {
            // Returns every content row of the source, master or not, with the last-modified
            // record attached.
            return this.GetContentList(contentSourceID, false);
        }

        /// <param name="objectID"></param>
        /// <param name="typeID"></param>
        /// <param name="useMasterFilter"></param>
        /// <returns></returns>
        internal ContentList GetContentList(long objectID, long typeID, bool useMasterFilter)
        {
            // The flag filter is added only when useMasterFilter is true, and then it always asks
            // for MASTERFLAG = 1. Passing false returns both master and non-master rows.
            WhereClause wc = new WhereClause();
            wc.Add(contentsrccontent.Columns.OBJECTID, objectID, Connector.And);
            wc.Add(contentsrccontent.Columns.OBJECTTYPE, typeID, Connector.And);

            if (useMasterFilter)
            {
                wc.Add(contentsrccontent.Columns.MASTERFLAG, Convert.ToInt64(useMasterFilter));
            }
            DataOperation dop = base.NewDataOperation();
            return dop.SelectList<ContentList>(wc);
        }

        internal ContentList GetContentList(long contentSourceID, bool masterOnly)
        {
            // Uses the same parent-0 left join as the single-item GetContent, but it selects by
            // source number, so a source with no content gives an empty list.
            var query = Select
                    .Columns(
                        contentlastmod.Columns.LASTMODIFIED, contentlastmod.Columns.CTLASTMODIFIEDNUM,
                        contentsrccontent.Columns.All)
                    .From<contentsrccontent>()
                    .LeftOuterJoin<contentlastmod>().On
                        .Column(contentsrccontent.Columns.OBJECTID).Equals.Column(contentlastmod.Columns.OBJECTID)
                        .And.Column(contentsrccontent.Columns.OBJECTTYPE).Equals.Column(contentlastmod.Columns.OBJECTTYPE)
                        .And.Column(contentlastmod.Columns.PARENTLASTMODID).Equals.ConstantValue(0)
                    .Where.Column(contentsrccontent.Columns.CTSOURCENUM).Equals.ConstantValue(contentSourceID);

            IQuery final;
            // The extra condition is appended to the unfinished query before EndQuery closes it.
            // The clause is therefore ANDed with the source filter and cannot be added after
            // EndQuery.
            if (masterOnly)
            {
                final = query
                    .And.Column(contentsrccontent.Columns.MASTERFLAG).Equals.ConstantValue(1).EndQuery;
            }
            else
            {
                final = query.EndQuery;
            }
            IEnumerable<AggregateDataObject> contents = final
                .ExecuteList(NewDataOperation());

            var result = new ContentList();
            // Each aggregate row is split into its Content and the joined ContentLastModified,
            // which is then attached. Rows with no top-level record still produce a Content.
            foreach (var agg in contents)
            {
                var cont = agg.GetDataObject<contentsrccontent>().As<Content>();
                cont.ContentLastMod = agg.GetDataObject<contentlastmod>().As<ContentLastModified>();
                result.Add(cont);
            }
            return result;
        }

        /// <summary>
        /// Sorts by record number ascending and takes one row, so it returns the lowest-numbered
        /// match for the object and type. When nothing matches it returns a new empty record rather
        /// than null, so callers cannot test for null to detect absence.
        /// </summary>
        internal ContentLastModified GetContentLastModified(long objectID, long typeID, long parentID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(contentlastmod.Columns.OBJECTID, objectID, Connector.And);
            wc.Add(contentlastmod.Columns.OBJECTTYPE, typeID, Connector.And);
            OrderClause oc = new OrderClause();
            oc.Add(contentlastmod.Columns.CTLASTMODIFIEDNUM, OrderType.Ascending);

            // A parentID of -1 means any parent. Any other value, 0 included, restricts the match
            // to that parent.
            if (parentID != -1)
            {
                wc.Add(contentlastmod.Columns.PARENTLASTMODID, parentID);
            }

            ContentLastModified retValue = new ContentLastModified();
            ContentLastModifiedList clm = dop.SelectList<ContentLastModifiedList>(wc, oc, 1);
            if (clm != null && clm.Count == 1)
            {
                retValue = clm[0];
            }
            return retValue;
        }

        internal ContentLastModified GetContentLastModified(long objectID, long typeID)
        {
            // Searches every parent by passing -1.
            return GetContentLastModified(objectID, typeID, -1);
        }

        public ContentLastModified GetContentLastModified(long contentLastModID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(contentlastmod.Columns.CTLASTMODIFIEDNUM, contentLastModID);
            // Looks up one record by its own number. The tree walks in this class stop when this
            // lookup returns null.
            return dop.Select<ContentLastModified>(wc);
        }

        public ContentLastModifiedList GetContentLastModified(string[] contentLastModIDs)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // Each ID is ORed into the clause as the string it was given. Three IDs produce three
            // equality tests joined by OR.
            foreach (string s in contentLastModIDs)
            {
                wc.Add(contentlastmod.Columns.CTLASTMODIFIEDNUM, s, Operator.Equal, Connector.Or);
            }
            return dop.SelectList<ContentLastModifiedList>(wc);
        }

        public ContentLastModifiedList GetContentLastModifiedList(long parentID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // Finds direct children only. DeleteContentLastModifiedListTree calls this once per
            // node to walk the tree.
            wc.Add(contentlastmod.Columns.PARENTLASTMODID, parentID);
            return dop.SelectList<ContentLastModifiedList>(wc);
        }

        internal ContentLastModifiedList GetNewItemsInContentLastModified(long parentID, long objectType)
        {
            WhereClause wc = new WhereClause();
            // Finds direct children of one object type under the given parent.
            wc.Add(contentlastmod.Columns.PARENTLASTMODID, parentID, Connector.And);
            wc.Add(contentlastmod.Columns.OBJECTTYPE, objectType);
            DataOperation dop = base.NewDataOperation();
            return dop.SelectList<ContentLastModifiedList>(wc);
        }

        internal ContentLastModifiedList GetContentLastModifiedList(long objectID, long typeNum)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // Matches the object and type under any parent, so the same object can appear more
            // than once, once per place in the tree.
            wc.Add(contentlastmod.Columns.OBJECTID, objectID);
            wc.Add(contentlastmod.Columns.OBJECTTYPE, typeNum);
            return dop.SelectList<ContentLastModifiedList>(wc);
        }

        internal ContentList GetPossibleContentSourceContentListForObject(long objectID, OBContentType oBContentType)
        {
            DataOperation dop = base.NewDataOperation();

            WhereClause wc = new WhereClause();
            // Ignores the source and master flag, so every content row of the object across all
            // sources is returned.
            wc.Add(contentsrccontent.Columns.OBJECTID, objectID);
            wc.Add(contentsrccontent.Columns.OBJECTTYPE, (long)oBContentType);
            return dop.SelectList<ContentList>(wc);
        }

        internal ContentLastModified GetLastContainerIn(long contentLastModID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // Considers only VirtualContainer children of the given record. Ordering by object ID
            // descending with a limit of 1 picks the child with the highest object ID. The method
            // returns null when there is none.
            wc.Add(contentlastmod.Columns.OBJECTTYPE, OBContentType.VirtualContainer, Connector.And);
            wc.Add(contentlastmod.Columns.PARENTLASTMODID, contentLastModID);
            OrderClause order = new OrderClause();
            order.Add(contentlastmod.Columns.OBJECTID, OrderType.Descending);
            ContentLastModifiedList contentList = dop.SelectList<ContentLastModifiedList>(wc, order, 1);
            if (contentList != null && contentList.Count > 0)
            {
                return contentList[0];
            }
            return null;
        }

        internal long GetNumberOfItemsIn(long contentLastModID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(contentlastmod.Columns.PARENTLASTMODID, contentLastModID);
            // Counts only direct children, not deeper descendants.
            return dop.SelectCount<ContentLastModified>(wc);
        }

        internal MissingDocumentList GetMissingContentLastModifiedRecords(long itemtypenum)
        {
            // Anti-join: items of the given type with status 0 are left-joined to last-modified
            // rows of type 10 for the same item number. Keeping only rows where the joined object
            // ID is null leaves the items that have no such record.
            JoinTable itemdataTable = new JoinTable(typeof(itemdata));
            JoinTable clm = new JoinTable(typeof(contentlastmod));
            Join thing = new Join(itemdataTable, clm, JoinType.LeftOuter);
            thing.AddSelectColumns(itemdataTable.Columns);

            thing.Condition.Add(itemdataTable[itemdata.Columns.ITEMNUM], clm[contentlastmod.Columns.OBJECTID], Operator.Equal);
            thing.Condition.Add(clm[contentlastmod.Columns.OBJECTTYPE], 10, Operator.Equal); //ItemData

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(itemdataTable[itemdata.Columns.ITEMTYPENUM], itemtypenum);
            whereClause.Add(itemdataTable[itemdata.Columns.STATUS], 0 /*don't see deleted at all*/);
            whereClause.AddNull(clm[contentlastmod.Columns.OBJECTID]);

            DataOperation dop = base.NewDataOperation();
            return dop.SelectList<MissingDocumentList>(thing, whereClause);
        }

        internal void DeleteContentSource(long contentSourceID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(contentsource.Columns.CTSOURCENUM, contentSourceID);
            // Removes only the source row. Its content rows are deleted separately, by
            // DeleteContentByCtSrcID.
            dop.Delete<ContentSource>(wc);
        }

        internal void DeleteContentByCtSrcID(long contentSourceID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(contentsource.Columns.CTSOURCENUM, contentSourceID);
            dop.Delete<Content>(wc);
        }

        internal void DeleteContent(long contentID)
        {
            DataOperation dop = base.NewDataOperation();
            WhereClause wc = new WhereClause();
            // Deletes the one content row whose content number matches.
            wc.Add(contentsrccontent.Columns.CTSOURCECTNUM, contentID);
            dop.Delete<Content>(wc);
        }

        /// <summary>
        /// Walks the tree breadth-first, issuing one child query per node, and then deletes every
        /// collected ID in a single ORed delete. For example, a list [A] where A has children B and
        /// C and B has child D collects A, B, C and D, and deletes all four. An empty list does
        /// nothing.
        /// </summary>
        internal void DeleteContentLastModifiedListTree(ContentLastModifiedList clmdl)
        {
            if (clmdl.Count > 0)
            {
                List<long> relatedIDs = new List<long>();
                Queue<long> clmQueue = new Queue<long>();
                for (int i = 0; i < clmdl.Count; i++)
                {
                    clmQueue.Enqueue(clmdl[i].ID);
                }

                while (clmQueue.Count > 0)
                {
                    long temp = clmQueue.Dequeue();
                    relatedIDs.Add(temp);
                    ContentLastModifiedList clmChildren = GetContentLastModifiedList(temp);
                    for (int i = 0; i < clmChildren.Count; i++)
                    {
                        clmQueue.Enqueue(clmChildren[i].ID);
                    }
                }

                // Deleting only after the walk finishes keeps the child lookups working, because
                // they need the parent rows to still exist while they run.
                if (relatedIDs.Count > 0)
                {
                    DataOperation dop = base.NewDataOperation();

                    WhereClause wc = new WhereClause();
                    for (int i = 0; i < relatedIDs.Count; i++)
                    {
                        wc.Add(contentlastmod.Columns.CTLASTMODIFIEDNUM, relatedIDs[i], Operator.Equal, Connector.Or);
                    }
                    dop.Delete<contentlastmod>(wc);
                }
            }
        }

        internal void DeleteChildEntriesForParent(long parentContentLastModifiedID)
        {
            // Non-positive IDs are ignored. Only direct children are deleted, so grandchildren
            // remain and still point at removed parents.
            if (parentContentLastModifiedID > 0)
            {
                DataOperation dop = base.NewDataOperation();
                WhereClause wc = new WhereClause();
                wc.Add(contentlastmod.Columns.PARENTLASTMODID, parentContentLastModifiedID);
                dop.Delete<ContentLastModified>(wc);
            }
        }

        internal void DeleteChildDocumentsForDocType(long parentContentLastModifiedID)
        {
            if (parentContentLastModifiedID > 0)
            {
                DataOperation dop = base.NewDataOperation();
                WhereClause wc = new WhereClause();
                wc.Add(contentlastmod.Columns.PARENTLASTMODID, parentContentLastModifiedID);
                // Same as DeleteChildEntriesForParent but limited to children of object type 10.
                wc.Add(contentlastmod.Columns.OBJECTTYPE, 10L);
                dop.Delete<ContentLastModified>(wc);
            }
        }

        internal void TruncateContentLastModifiedTable()
        {
            // Clears the table by deleting every row whose number is above 0, using the fluent
            // Delete rather than a table truncate.
            Meldanix.Data.Delete<contentlastmod>
                .Where.Column(contentlastmod.Columns.CTLASTMODIFIEDNUM).GreaterThan.ConstantValue(0)
                .EndQuery.Execute(NewDataOperation());
        }

        internal void DeleteContentLastModifiedTree(long contentLastModID)
        {
            // Wraps the ID in a stub record so the list-tree delete can be reused. The stub's node
            // and all its descendants are removed.
            ContentLastModified c = new ContentLastModified();
            c.ID = contentLastModID;
            ContentLastModifiedList clmList = new ContentLastModifiedList();
            clmList.Add(c);
            DeleteContentLastModifiedListTree(clmList);
        }

        public void UpdateContentLastModifiedParent(ContentLastModified clm)
        {
            // Sets LastModified to now on the parent and then recurses, so each ancestor is
            // updated with its own write. The walk stops at a parent ID of 0 or below, or when the
            // parent record is not found.
            if (clm.ParentLastModID > 0)
            {
                ContentLastModified parent = this.GetContentLastModified(clm.ParentLastModID);
                if (parent != null)
                {
                    parent.LastModified = DateTime.Now;
                    base.Update(parent);
                    if (parent.ParentLastModID > 0)
                    {
                        UpdateContentLastModifiedParent(parent);
                    }
                }
            }
        }

        internal void DeleteContentLastModifiedTree(long ObjectId, long type)
        {
            WhereClause wc = new WhereClause();
            wc.Add(contentlastmod.Columns.OBJECTID, ObjectId);
            wc.Add(contentlastmod.Columns.OBJECTTYPE, type);
            DataOperation dop = base.NewDataOperation();
            // Any record for this object and type, under any parent, is removed together with its
            // subtree.
            ContentLastModifiedList clmDeleteList = dop.SelectList<ContentLastModifiedList>(wc);

            foreach (ContentLastModified c in clmDeleteList)
            {
                // The subtree is deleted first and the ancestors are refreshed afterwards. This
                // works because c still holds its ParentLastModID in memory after its own row is
                // gone.
                this.DeleteContentLastModifiedTree(c.ID);
                this.UpdateContentLastModifiedParent(c);
            }
        }

        internal void DeleteContentDocument(long _objectId)
        {
            // Non-positive IDs are ignored, and only content rows of object type 10 for this
            // object are deleted.
            if (_objectId > 0)
            {
                WhereClause wc = new WhereClause();
                wc.Add(contentsrccontent.Columns.OBJECTID, _objectId);
                wc.Add(contentsrccontent.Columns.OBJECTTYPE, 10L);
                DataOperation dop = base.NewDataOperation();
                dop.Delete<Content>(wc);
            }
        }

        internal void InsertContenLastModifiedList(ContentLastModifiedList contentLastModifiedList)
        {
            DataOperation dop = base.NewDataOperation();
            // Inserts the whole list through one DataOperation.
            dop.Insert<ContentLastModified>(contentLastModifiedList);
        }

        internal void InsertContentSource(ContentSource source)
        {
            DataOperation dop = base.NewDataOperation();
            dop.Insert<ContentSource>(source);
        }

        internal void InsertContent(Content content)
        {
            DataOperation dop = base.NewDataOperation();
            dop.Insert<Content>(content);
        }

        internal void UpdateContent(Content c)
        {
            DataOperation dop = base.NewDataOperation();
            dop.Update<Content>(c);
        }

        /// <summary>
        /// Gathers the record and each of its ancestors into one ORed clause, then stamps them all
        /// with the current time in a single update.
        /// </summary>
        internal void UpdateChangedContentLastModified(ContentLastModified clm, bool startFromParent)
        {
            /*
             * this finds all changed content last modified
             */
            WhereClause wc = new WhereClause();

            /*
             * if its contents in the folder - need to start with the parent of the folder
             * because the folders last modified date won't be changed - its the parent
             * folder that would be also changed
             */
            if (startFromParent)
            {
                clm = GetContentLastModified(clm.ParentLastModID);
            }

            // The loop ends when a parent lookup returns null. A chain of record, parent and
            // grandparent adds three IDs to the clause.
            while (clm != null)
            {
                /*
                 * for each parent / parents parent add where clause so 
                 * they can all be updated together with the lastmodified date
                 */

                wc.Add(contentlastmod.Columns.CTLASTMODIFIEDNUM, clm.ID, Connector.Or);
                clm = GetContentLastModified(clm.ParentLastModID);
            }

            // An empty clause means no record was found, so no update runs.
            if (!wc.IsEmpty)
            {
                // A blank record carries only the new timestamp. Naming the LASTMODIFIED column
                // limits the update to that column, so the other columns of the matched rows keep
                // their values.
                clm = new ContentLastModified();
                clm.LastModified = DateTime.Now;
                DataOperation dop = base.NewDataOperation();
                dop.Update(clm, wc, contentlastmod.Columns.LASTMODIFIED);
            }
        }
    }

    /// <summary>
    /// Wraps itemdata rows, such as those returned by GetMissingContentLastModifiedRecords,
    /// exposing only the item number and item date.
    /// </summary>
    public class MissingDocument : DataObjectContainer<itemdata>
    {
        public long ID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public DateTime DocumentDate
        {
            get { return base.dataObject.itemdate; }
            set { base.dataObject.itemdate = value; }
        }
    }
}
