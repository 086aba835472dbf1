/*
 * Writes the FileNet change-tracking rows, one table per kind of change: new document files,
 * updated documents, new documents, deleted documents and updated keywords. Each method reads the
 * data source's current time, looks up an existing row by its key, and then either refreshes that
 * row's datemodified or inserts a new row. Every lookup and write goes through its own
 * NewDataOperation call. HandlePagesModified also calls UpdateDocument, and DeleteDocument writes
 * only when the page location has a path alias row.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.ExternalListener
{
    class FileNetDocumentListenerData : DataAccessBase
    {
        /// <summary>
        /// Each Value placeholder is filled in order by the arguments passed to Execute, so the
        /// argument order must follow the column order of the Where clause.
        /// </summary>
        IQuery _getUpdateDocumentsQuery =
            Select.From<updateddocuments>().Where.Column(updateddocuments.Columns.ITEMNUM)
            .Equals.Value.EndQuery;

        IQuery _getNewDocumentsQuery =
            Select.From<newdocuments>().Where.Column(newdocuments.Columns.ITEMNUM).Equals.Value.EndQuery;

        IQuery _getDeletedDocumentsQuery =
            Select.From<deleteddocuments>().Where.Column(deleteddocuments.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Matches on disk group, logical platter and file path together; DeleteDocument treats a
        /// match as meaning the file lives on an external file system.
        /// </summary>
        IQuery _getDGFNPathAliasQuery = Select.From<dgfnpathalias>().Where
            .Column(dgfnpathalias.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(dgfnpathalias.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(dgfnpathalias.Columns.FILEPATH).Equals.Value.EndQuery;

        IQuery _getUpdateKeywordsQuery =
            Select.From<updatedkeywords>().Where.Column(updatedkeywords.Columns.ITEMNUM).Equals.Value.EndQuery;

        IQuery _getNewDocumentFilesQuery = Select.From<newdocumentfiles>().Where
            .Column(newdocumentfiles.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(newdocumentfiles.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(newdocumentfiles.Columns.FILEPATH).Equals.Value.EndQuery;

        internal FileNetDocumentListenerData(string datasource) : base(datasource)
        {
        }

        internal void HandlePagesModified(long docId, long diskGroupId, long logicalPlatterId, string filePath)
        {
            DateTime currPSTime = DataSource.GetDataSourceTime(DataSourceName);
            // The arguments follow the query's column order: disk group, then logical platter,
            // then path.
            newdocumentfiles ne = _getNewDocumentFilesQuery.Execute<newdocumentfiles>(
                NewDataOperation(), diskGroupId, logicalPlatterId, filePath);
            if (ne != null)
            {
                ne.datemodified = currPSTime;
                NewDataOperation().Update(ne);
            }
            else
            {
                var n = new newdocumentfiles();
                n.diskgroupnum = diskGroupId;
                n.logicalplatternum = logicalPlatterId;
                n.filepath = filePath;
                n.datemodified = currPSTime;
                NewDataOperation().Insert(n);
            }

            // A pages change also marks the document itself as updated, so both tables receive a
            // row.
            UpdateDocument(docId);
        }

        internal void UpdateDocument(long docId)
        {
            DateTime currPSTime = DataSource.GetDataSourceTime(DataSourceName);
            updateddocuments upd = _getUpdateDocumentsQuery.Execute<updateddocuments>(NewDataOperation(), docId);
            if (upd != null)
            {
                upd.datemodified = currPSTime;
                NewDataOperation().Update(upd);
            }
            else
            {
                var u = new updateddocuments();
                u.itemnum = docId;
                u.datemodified = currPSTime;
                NewDataOperation().Insert(u);
            }
        }

        internal void NewDocument(long docId, long revisionId)
        {
            DateTime currPSTime = DataSource.GetDataSourceTime(DataSourceName);
            newdocuments nd = _getNewDocumentsQuery.Execute<newdocuments>(NewDataOperation(), docId);
            if (nd != null)
            {
                nd.datemodified = currPSTime;
                // A pending row keeps the lowest revision number it has seen. For example, with a
                // stored docrevnum of 3, a revisionId of 5 leaves it at 3 and a revisionId of 2
                // lowers it to 2. datemodified is refreshed in both cases.
                if (revisionId < nd.docrevnum)
                {
                    nd.docrevnum = revisionId;
                }

                NewDataOperation().Update(nd);
            }
            else
            {
                var n = new newdocuments();
                n.itemnum = docId;
                n.docrevnum = revisionId;
                n.datemodified = currPSTime;
                NewDataOperation().Insert(n);
            }
        }

        internal void DeleteDocument(long docId, long diskGroupId, long logicalPlatterId, string filePath)
        {
            //see if this document is on an external file system.. if not.. 
            // we don't need to add a record to the deletedDocuments table..
            dgfnpathalias dfa = _getDGFNPathAliasQuery.Execute<dgfnpathalias>(NewDataOperation(), diskGroupId,
                logicalPlatterId, filePath);
            // Without an alias row for the page's location, nothing is written.
            if (dfa != null)
            {
                DateTime currPSTime = DataSource.GetDataSourceTime(DataSourceName);
                deleteddocuments dd = _getDeletedDocumentsQuery.Execute<deleteddocuments>(NewDataOperation(), docId);
                if (dd != null)
                {
                    // An existing deleted row only gets a new timestamp; its oiid keeps the alias
                    // path it was first given.
                    dd.datemodified = currPSTime;
                    NewDataOperation().Update(dd);
                }
                else
                {
                    var d = new deleteddocuments();
                    d.itemnum = docId;
                    d.datemodified = currPSTime;
                    // oiid is set from the alias path matched for the first page's location.
                    d.oiid = dfa.aliaspath;
                    NewDataOperation().Insert(d);
                }
            }
        }

        /// <summary>
        /// Same refresh-or-insert pattern as UpdateDocument, but writing the keyword-change table.
        /// </summary>
        internal void UpdateKeywords(long docId)
        {
            DateTime currPSTime = DataSource.GetDataSourceTime(DataSourceName);
            updatedkeywords upd = _getUpdateKeywordsQuery.Execute<updatedkeywords>(NewDataOperation(), docId);
            if (upd != null)
            {
                upd.datemodified = currPSTime;
                NewDataOperation().Update(upd);
            }
            else
            {
                var u = new updatedkeywords();
                u.itemnum = docId;
                u.datemodified = currPSTime;
                NewDataOperation().Insert(u);
            }
        }
    }
}
