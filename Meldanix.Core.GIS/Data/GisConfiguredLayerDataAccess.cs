/*
 * Reads, writes and deletes the stored configuration of GIS layers for one session, along with the
 * records hung off each layer: related document types, related classes, one folder type and one
 * web page, each with its own attribute mappings. Plain reads go through NewDataOperation with a
 * WhereClause and an OrderClause. Attribute lookups use static prebuilt join queries, each bound
 * to a single number. Class and filter-view attribute records are kept in static dictionaries
 * shared by every instance. Inserting or updating a layer writes the layer row first and then
 * walks its child collections, inserting each child, its attributes and a link row between them.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System.Collections.Concurrent;
using System.Linq;

namespace Meldanix.Core.GIS.Data
{

    /// <summary>
    /// Data access object tied to one Session; the base class receives the session's data source
    /// name, so a null session fails in the constructor before any field is set.
    /// </summary>
    internal class GisConfiguredLayerDataAccess : DataAccessBase
    {
        private Session _session;
        internal GisConfiguredLayerDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Each session state the base class attaches is pointed at the Session given to the
        /// constructor, so operations from this object run under that session.
        /// </summary>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Prebuilt delete on gisconfiguredlayer with one value slot for the layer number; the
        /// argument passed to Execute fills that slot.
        /// </summary>
        private static readonly IModifierQuery<gisconfiguredlayer> _deleteConfigLayers =
            Meldanix.Data.Delete<gisconfiguredlayer>.Where.Column(gisconfiguredlayer.Columns.GISCONFIGLAYERNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Removes the attribute link rows keyed by the related-document number first, then the
        /// related-document row with that same number, so no link row is left referring to a number
        /// that no longer has a parent row. Each delete gets its own NewDataOperation.
        /// </summary>
        internal void DeleteDocumentMapping(long docMappingId)
        {
            var whereDocMap = new WhereClause();
            whereDocMap.Add(gisreldocxattrmapping.Columns.GISRELATEDDOCNUM, docMappingId);
            NewDataOperation().Delete<gisreldocxattrmapping>(whereDocMap);

            var whereDocMap2 = new WhereClause();
            whereDocMap2.Add(gisrelateddocuments.Columns.GISRELATEDDOCNUM, docMappingId);
            NewDataOperation().Delete<gisrelateddocuments>(whereDocMap2);
        }

        /// <summary>
        /// Same two-step order as DeleteDocumentMapping: first the class-to-attribute link rows,
        /// then the related-class row, both matched on GISRELCLASSNUM.
        /// </summary>
        internal void DeleteWorkviewClassMapping(long classId)
        {
            var whereRelClassMap = new WhereClause();
            whereRelClassMap.Add(gisrelclasxattrmapping.Columns.GISRELCLASSNUM, classId);
            NewDataOperation().Delete<gisrelclasxattrmapping>(whereRelClassMap);

            var whereRelClassMap2 = new WhereClause();
            whereRelClassMap2.Add(gisrelatedclass.Columns.GISRELCLASSNUM, classId);
            NewDataOperation().Delete<gisrelatedclass>(whereRelClassMap2);
        }

        /// <summary>
        /// Link rows for the web page configuration go first, then the configuration row, both
        /// matched on GISWEBPAGECONFNUM.
        /// </summary>
        internal void DeleteWebPage(long webPageId)
        {
            var deleteWebConf = new WhereClause();
            deleteWebConf.Add(giswebpagexattrmapping.Columns.GISWEBPAGECONFNUM, webPageId);
            NewDataOperation().Delete<giswebpagexattrmapping>(deleteWebConf);

            var deleteWeb = new WhereClause();
            deleteWeb.Add(giswebpageconfiguration.Columns.GISWEBPAGECONFNUM, webPageId);
            NewDataOperation().Delete<giswebpageconfiguration>(deleteWeb);
        }

        /// <summary>
        /// Link rows for the folder type go first, then the folder type row, both matched on
        /// GISFOLDERTYPESNUM.
        /// </summary>
        internal void DeleteFolder(long folderId)
        {
            var deleteFolderConf = new WhereClause();
            deleteFolderConf.Add(gisfolderxattrmapping.Columns.GISFOLDERTYPESNUM, folderId);
            NewDataOperation().Delete<gisfolderxattrmapping>(deleteFolderConf);

            var deleteFolder = new WhereClause();
            deleteFolder.Add(gisfoldertypes.Columns.GISFOLDERTYPESNUM, folderId);
            NewDataOperation().Delete<gisfoldertypes>(deleteFolder);
        }

        /// <summary>
        /// Deletes only the gisconfiguredlayer row; child rows are removed through the other Delete
        /// methods. ret is never reassigned, so the method returns true whenever Execute returns
        /// without throwing.
        /// </summary>
        internal bool DeleteConfiguredLayer(long configLayerId)
        {
            bool ret = true;
            _deleteConfigLayers.Execute(NewDataOperation(), configLayerId);
            return ret;
        }

        /// <summary>
        /// The WhereClause is left empty, so every configured layer of every user group is
        /// returned, sorted by user group number.
        /// </summary>
        internal GisConfiguredLayersList GetAllGisConfiguredLayersList()
        {
            var where = new WhereClause();

            var orderClause = new OrderClause();
            orderClause.Add(gisconfiguredlayer.Columns.USERGROUPNUM);

            return NewDataOperation().SelectList<GisConfiguredLayersList>(where, orderClause);
        }

        /// <summary>
        /// Limits the result to one user group, sorted by layer name.
        /// </summary>
        internal GisConfiguredLayersList GetGisConfiguredLayersList(long userGroupNum)
        {
            var where = new WhereClause();
            where.Add(gisconfiguredlayer.Columns.USERGROUPNUM, userGroupNum);

            var orderClause = new OrderClause();
            orderClause.Add(gisconfiguredlayer.Columns.LAYERNAME);

            return NewDataOperation().SelectList<GisConfiguredLayersList>(where, orderClause);
        }

        /// <summary>
        /// Lists the related document types of one layer in related-document number order.
        /// </summary>
        internal GisRelatedDocumentTypesList GetGisRelatedDocumentTypes(long gisConfigLayerNum)
        {
            var where = new WhereClause();
            where.Add(gisrelateddocuments.Columns.GISCONFIGLAYERNUM, gisConfigLayerNum);

            var orderClause = new OrderClause();
            orderClause.Add(gisrelateddocuments.Columns.GISRELATEDDOCNUM);

            return NewDataOperation().SelectList<GisRelatedDocumentTypesList>(where, orderClause);
        }

        /// <summary>
        /// Uses Select rather than SelectList, so a single folder type object comes back for the
        /// layer, not a list.
        /// </summary>
        internal GisFolderTypes GetGisFolderType(long gisConfigLayerNum)
        {
            var where = new WhereClause();
            where.Add(gisfoldertypes.Columns.GISCONFIGLAYERNUM, gisConfigLayerNum);

            var orderClause = new OrderClause();
            orderClause.Add(gisfoldertypes.Columns.FOLDERURLLINKNAME);

            return NewDataOperation().Select<GisFolderTypes>(where, orderClause);
        }

        /// <summary>
        /// Like GetGisFolderType, reads one web page configuration for the layer through Select.
        /// </summary>
        internal GisWebPageConfig GetWebPage(long gisConfigLayerNum)
        {
            var where = new WhereClause();
            where.Add(giswebpageconfiguration.Columns.GISCONFIGLAYERNUM, gisConfigLayerNum);

            var orderClause = new OrderClause();
            orderClause.Add(giswebpageconfiguration.Columns.WEBPAGEDISPLAYNAME);

            return NewDataOperation().Select<GisWebPageConfig>(where, orderClause);
        }

        /// <summary>
        /// Joins the class-to-attribute link table with gisattributemapping on the attribute
        /// mapping number and keeps rows for one related-class number, supplied as the single value
        /// when the query runs.
        /// </summary>
        static readonly IQuery _getRelatedClassTypesAttributes = Select.Columns(
            gisattributemapping.Columns.All,
            gisrelclasxattrmapping.Columns.All)
           .From(new gisrelclasxattrmapping())
           .InnerJoin(new gisattributemapping())
           .On
           .Column(gisrelclasxattrmapping.Columns.GISATTRMAPNUM)
           .Equals
           .Column(gisattributemapping.Columns.GISATTRMAPNUM)
           .Where
           .Column(gisrelclasxattrmapping.Columns.GISRELCLASSNUM)
           .Equals
           .Value
           .EndQuery;

        /// <summary>
        /// Same join shape as the class query, through the related-document link table and filtered
        /// on the related-document number.
        /// </summary>
        static readonly IQuery _getRelatedDocumentTypesAttributes = Select.Columns(
             gisattributemapping.Columns.All,
             gisreldocxattrmapping.Columns.All)
            .From(new gisreldocxattrmapping())
            .InnerJoin(new gisattributemapping())
            .On
            .Column(gisreldocxattrmapping.Columns.GISATTRMAPNUM)
            .Equals
            .Column(gisattributemapping.Columns.GISATTRMAPNUM)
            .Where
            .Column(gisreldocxattrmapping.Columns.GISRELATEDDOCNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Same join shape, through the folder link table and filtered on the folder type number.
        /// </summary>
        static readonly IQuery _getFolderTypeAttributes = Select.Columns(
            gisattributemapping.Columns.All,
            gisfolderxattrmapping.Columns.All)
           .From(new gisfolderxattrmapping())
           .InnerJoin(new gisattributemapping())
           .On
           .Column(gisfolderxattrmapping.Columns.GISATTRMAPNUM)
           .Equals
           .Column(gisattributemapping.Columns.GISATTRMAPNUM)
           .Where
           .Column(gisfolderxattrmapping.Columns.GISFOLDERTYPESNUM)
           .Equals
           .Value
           .EndQuery;

        /// <summary>
        /// Same join as the others, through the web page link table; the two sides of the equality
        /// are written in the opposite order, which matches the same rows.
        /// </summary>
        static readonly IQuery _getWebPagAttributes = Select.Columns(
            gisattributemapping.Columns.All,
            giswebpagexattrmapping.Columns.All)
           .From(new giswebpagexattrmapping())
           .InnerJoin(new gisattributemapping())
           .On
           .Column(gisattributemapping.Columns.GISATTRMAPNUM)
           .Equals
           .Column(giswebpagexattrmapping.Columns.GISATTRMAPNUM)
           .Where
           .Column(giswebpagexattrmapping.Columns.GISWEBPAGECONFNUM)
           .Equals
           .Value
           .EndQuery;

        /// <summary>
        /// Runs the class join for one related-class number and keeps only the gisattributemapping
        /// part of each joined row, wrapping each in a GisAttributeMapping. If nothing matches, the
        /// list is empty.
        /// </summary>
        internal GisAttributeMappingList GetGisRelatedWorkviewClassAttributes(long gisRelatedClassNum)
        {
            return new GisAttributeMappingList(
                _getRelatedClassTypesAttributes
                    .ExecuteList(NewDataOperation(), gisRelatedClassNum)
                    .Select(o => new GisAttributeMapping(o.GetDataObject<gisattributemapping>())));
        }

        /// <summary>
        /// Lists the related classes of one layer ordered by CLASSID.
        /// </summary>
        internal GisRelatedWorkviewClassList GetGisRelatedWorkviewClasses(long gisConfigLayerNum)
        {
            var where = new WhereClause();
            where.Add(gisrelatedclass.Columns.GISCONFIGLAYERNUM, gisConfigLayerNum);

            var orderClause = new OrderClause();
            orderClause.Add(gisrelatedclass.Columns.CLASSID);

            return NewDataOperation().SelectList<GisRelatedWorkviewClassList>(where, orderClause);
        }


        /// <summary>
        /// Runs the document join and projects each row to its attribute mapping, in the same way
        /// as the class version.
        /// </summary>
        internal GisAttributeMappingList GetGisRelatedDocumentTypesAttributes(long gisRelatedDocNum)
        {

            return new GisAttributeMappingList(
                _getRelatedDocumentTypesAttributes.ExecuteList(NewDataOperation(), gisRelatedDocNum)
                    .Select(o => new GisAttributeMapping(o.GetDataObject<gisattributemapping>())));
        }

        /// <summary>
        /// Runs the folder join for one folder type number and keeps only the attribute mapping
        /// columns of each row.
        /// </summary>
        internal GisAttributeMappingList GetGisFolderTypeAttributes(long gisFolderId)
        {

            return new GisAttributeMappingList(
                _getFolderTypeAttributes.ExecuteList(NewDataOperation(), gisFolderId)
                    .Select(o => new GisAttributeMapping(o.GetDataObject<gisattributemapping>())));

        }

        /// <summary>
        /// Runs the web page join for one configuration number and keeps only the attribute mapping
        /// columns of each row.
        /// </summary>
        internal GisAttributeMappingList GetWebPageAttributes(long gisWebPageConfNum)
        {
            return new GisAttributeMappingList(
                _getWebPagAttributes.ExecuteList(NewDataOperation(), gisWebPageConfNum)
                    .Select(o => new GisAttributeMapping(o.GetDataObject<gisattributemapping>())));

        }

        /// <summary>
        /// Static cache, so every instance and every session share loaded rmclass rows keyed by
        /// class id for the life of the process.
        /// </summary>
        private static ConcurrentDictionary<long, rmclass> _ClassCache = new ConcurrentDictionary<long, rmclass>();

        /// <summary>
        /// Static cache of filter-view attribute rows keyed by attribute id, shared across all
        /// instances in the same way as the class cache.
        /// </summary>
        private static ConcurrentDictionary<long, rmfilterviewattribute> _FilterViewAttributes = new ConcurrentDictionary<long, rmfilterviewattribute>();

        /// <summary>
        /// Answers from the cache when the id is present; otherwise it queries
        /// rmfilterviewattribute once. Only found rows are cached, so an id with no row is queried
        /// and logged again on every call.
        /// </summary>
        internal rmfilterviewattribute GetClassAttribute(long attributeId)
        {
            rmfilterviewattribute ret = null;

            if (_FilterViewAttributes.ContainsKey(attributeId))
            {
                ret = _FilterViewAttributes[attributeId];
            }
            else
            {
                var where = new WhereClause();
                where.Add(rmfilterviewattribute.Columns.FILTERVIEWATTRIBUTEID, attributeId);
                ret = NewDataOperation().Select<rmfilterviewattribute>(where);
                if (ret != null)
                {
                    // TryAdd leaves an existing entry in place if another call added the same id
                    // first.
                    _FilterViewAttributes.TryAdd(attributeId, ret);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("Cannot find filter attribute id {0} in rmfilterviewattribute.", attributeId);
                }

            }
            return ret;
        }

        /// <summary>
        /// Same lookup as GetClassAttribute against rmclass, except that a missing class only
        /// yields null and writes no message.
        /// </summary>
        internal rmclass GetClass(long classId)
        {
            rmclass ret = null;

            if (_ClassCache.ContainsKey(classId))
            {
                ret = _ClassCache[classId];
            }
            else
            {
                var where = new WhereClause();
                where.Add(rmclass.Columns.CLASSID, classId);
                ret = NewDataOperation().Select<rmclass>(where);
                if (ret != null)
                {
                    _ClassCache.TryAdd(classId, ret);
                }
            }
            return ret;
        }

        /// <summary>
        /// Inserts the layer row before its children, so configLayer.ID is read by
        /// AddConfigLayerMappings only after the insert.
        /// </summary>
        internal void InsertConfiguredLayer(GisConfiguredLayer configLayer)
        {
            Insert(configLayer);

            AddConfigLayerMappings(configLayer);
        }

        /// <summary>
        /// Updates the layer row, then sends its children through the same insert path used for a
        /// new layer.
        /// </summary>
        internal void UpdateConfiguredLayer(GisConfiguredLayer configLayer)
        {
            Update(configLayer);

            AddConfigLayerMappings(configLayer);
        }

        /// <summary>
        /// For each child group, the parent row is inserted, then each attribute, then a link row
        /// built from the two IDs read after those inserts. Changing that order would give the link
        /// row IDs taken before the rows were written. Null folderType or webPage is skipped, while
        /// the two list collections and every Attributes collection are enumerated without a null
        /// check.
        /// </summary>
        private void AddConfigLayerMappings(GisConfiguredLayer configLayer)
        {
            foreach (var relatedDoc in configLayer.relatedDocTypes)
            {
                // The child takes the layer's ID before its own insert, so the stored row carries
                // the layer number.
                relatedDoc.LayerId = configLayer.ID;
                this.Insert(relatedDoc);

                foreach (var DocAttr in relatedDoc.Attributes)
                {
                    this.Insert(DocAttr);

                    // Link row tying this related document to the attribute just inserted.
                    GisRelatedDocumentTypes.GisRelatedTypesAttr relDocAtr = new GisRelatedDocumentTypes.GisRelatedTypesAttr();
                    relDocAtr.gisrelateddocID = relatedDoc.ID;
                    relDocAtr.gisattrmapID = DocAttr.ID;
                    this.Insert(relDocAtr);
                }
            }

            foreach (var relatedClass in configLayer.relatedWorkviewClasses)
            {
                relatedClass.LayerId = configLayer.ID;
                this.Insert(relatedClass);

                foreach (var ClassAttr in relatedClass.Attributes)
                {
                    this.Insert(ClassAttr);

                    // Link row tying this related class to the attribute just inserted.
                    GisRelatedWorkviewClass.GisRelatedWorkviewClassAttr relClassAttr = new GisRelatedWorkviewClass.GisRelatedWorkviewClassAttr();
                    relClassAttr.gisrelatedclassID = relatedClass.ID;
                    relClassAttr.gisattrmapID = ClassAttr.ID;
                    this.Insert(relClassAttr);
                }
            }

            // A layer has at most one folder type, held in a single reference rather than a list.
            if (configLayer.folderType != null)
            {
                var folderType = configLayer.folderType;
                folderType.LayerId = configLayer.ID;
                this.Insert(folderType);

                foreach (var folderAttr in folderType.Attributes)
                {
                    this.Insert(folderAttr);

                    // Link row tying the folder type to the attribute just inserted.
                    GisFolderTypes.GisFolderTypesAttr folderTypeAttr = new GisFolderTypes.GisFolderTypesAttr();
                    folderTypeAttr.GISFolderTypeID = folderType.ID;
                    folderTypeAttr.MapAttributeID = folderAttr.ID;
                    this.Insert(folderTypeAttr);
                }
            }

            // A layer has at most one web page configuration.
            if (configLayer.webPage != null)
            {
                var webpage = configLayer.webPage;
                webpage.LayerId = configLayer.ID;
                this.Insert(webpage);

                foreach (var webPageAttr in webpage.Attributes)
                {
                    this.Insert(webPageAttr);

                    // Link row tying the web page configuration to the attribute just inserted.
                    GisWebPageConfig.GisWebPageConfigAttr webPageConfigAttr = new GisWebPageConfig.GisWebPageConfigAttr();
                    webPageConfigAttr.WebPageID = webpage.ID;
                    webPageConfigAttr.MapAttributeID = webPageAttr.ID;
                    this.Insert(webPageConfigAttr);
                }
            }
        }
    }
}
