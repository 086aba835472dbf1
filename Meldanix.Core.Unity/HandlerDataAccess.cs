/*
 * Reads and writes handler records through one DatabaseContext, which the constructors either take
 * as given or create from a datasource name. Each insert runs in its own transaction, which
 * commits right after the single insert. GetHandlerForProjectVersion finds the handler for a
 * project version through their shared assembly number, then loads its categories in a second
 * query. The two GetHandlerInfo methods return raw joined rows instead of wrapper objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity
{
    internal class HandlerDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        public HandlerDataAccess(DatabaseContext context)
        {
            _databaseContext = context ?? throw new ArgumentNullException("context");
        }

        /// <summary>
        /// Only the session's DataSourceName is used, and a fresh DatabaseContext is built from it.
        /// </summary>
        public HandlerDataAccess(Session session)
        {
            if (session is null)
            {
                throw new ArgumentNullException("session");
            }

            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        public HandlerDataAccess(string datasourceName)
        {
            if (datasourceName is null)
            {
                throw new ArgumentNullException("datasourceName");
            }

            _databaseContext = new DatabaseContext(datasourceName);
        }

        public void InsertHandlerCategory(HandlerCategory handlerCategory)
        {            
            // If Insert throws, Commit is skipped and the using block disposes the transaction
            // uncommitted.
            using (var dbTrans = _databaseContext.BeginTransaction())
            {
                _databaseContext.Insert(handlerCategory.DataObject);
                dbTrans.Commit();
            }
        }

        public void InsertHandler(Handler handler)
        {
            using (var dbTrans = _databaseContext.BeginTransaction())
            {
                _databaseContext.Insert(handler.DataObject);
                dbTrans.Commit();
            }
        }

        public Handler GetHandlerForProjectVersion(ProjectVersion projectVersion)
        {
            return GetHandlerForProjectVersion(projectVersion.ID, projectVersion.Version);
        }

        public Handler GetHandlerForProjectVersion(long projectNum, long projectVersionNum)
        {
            // Joins handler to project version on the assembly number and filters by project
            // number and version number, which bind in that order to the two Value placeholders.
            IQuery qry = Select.From<unityhandler>()
                               .InnerJoin<unityprojectver>()
                               .On.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Column(unityhandler.Columns.UNITYASSEMBLYNUM)
                               .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                               .And.Column(unityprojectver.Columns.PROJECTVERSIONNUM).Equals.Value
                               .EndQuery;

            // Only the first matching row is used. With no match, handler stays null and null is
            // returned without a category query.
            var handlerData = _databaseContext.Execute(qry, projectNum, projectVersionNum)?.FirstOrDefault();
            var handler = handlerData is null ? null : new Handler(handlerData.GetDataObject<unityhandler>());

            if (handler is not null)
            {
                // Get Handler Categories for the loaded Handler
                qry = Select.From<unityhandlercat>()
                            .Where.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Value
                            .EndQuery;

                // Categories are matched by the ID of the handler just loaded. Null rows, and rows
                // without a unityhandlercat object, are skipped.
                var handlerCategoryData = _databaseContext.Execute(qry, handler.ID);
                var categories = new List<HandlerCategory>();
                foreach (var handlerCategory in handlerCategoryData)
                {
                    var unityHandCat = handlerCategory?.GetDataObject<unityhandlercat>();
                    if (unityHandCat is not null)
                    {
                        categories.Add(new HandlerCategory(unityHandCat));
                    }
                }

                // The categories go into the list created by the one-argument Handler constructor,
                // once all rows are read.
                handler.HandlerCategories.AddRange(categories);
            }

            return handler;
        }

        internal IEnumerable<AggregateDataObject> GetHandlerInfo(long operationId)
        {
            // Because these are inner joins, a handler with no scripted operation or no category
            // gives no rows. One row comes back for each category of the handler used by the given
            // operation, carrying handler, interface name and operation columns.
            var qry = Select
                .Columns(unityhandler.Columns.UNITYASSEMBLYNUM, unityhandler.Columns.UNITYHANDLERNUM, unityhandler.Columns.QUALIFYCLASSNAME, unityhandlercat.Columns.INTERFACENAME, unityscriptedoper.Columns.DEFAULTDXLVL, unityscriptedoper.Columns.UNITYOPERNUM)
                .From<unityhandler>()
                .InnerJoin<unityscriptedoper>().On.Column(unityscriptedoper.Columns.UNITYHANDLERNUM).Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                .InnerJoin<unityhandlercat>().On.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                .Where.Column(unityscriptedoper.Columns.UNITYOPERNUM).Equals.Value
                .EndQuery;
            
            return _databaseContext.Execute(qry, operationId);
        }

        internal IEnumerable<AggregateDataObject> GetHandlerInfoByAssemblyID(long assemblyId)
        {
            // Uses the same columns and joins as GetHandlerInfo but filters by assembly number, so
            // rows repeat for every operation and category pair of each handler in the assembly.
            var qry = Select
                .Columns(unityhandler.Columns.UNITYASSEMBLYNUM, unityhandler.Columns.UNITYHANDLERNUM, unityhandler.Columns.QUALIFYCLASSNAME, unityhandlercat.Columns.INTERFACENAME, unityscriptedoper.Columns.DEFAULTDXLVL, unityscriptedoper.Columns.UNITYOPERNUM)
                .From<unityhandler>()
                .InnerJoin<unityscriptedoper>().On.Column(unityscriptedoper.Columns.UNITYHANDLERNUM).Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                .InnerJoin<unityhandlercat>().On.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                .Where.Column(unityhandler.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;

            return _databaseContext.Execute(qry, assemblyId);
        }
    }
}
