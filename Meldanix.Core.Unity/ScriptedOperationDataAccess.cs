using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Data access for scripted operation rows. Each instance owns one database context, built from
    /// a session's data source name, a data source name, or a supplied context.
    /// </summary>
    internal class ScriptedOperationDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptedOperationDataAccess"/> class.
        /// </summary>
        /// <param name="context">The <see cref="DatabaseContext"/> to be used by the <see cref="ScriptedOperationDataAccess"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
        public ScriptedOperationDataAccess(DatabaseContext context)
        {
            _databaseContext = context ?? throw new ArgumentNullException("context");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptedOperationDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <exception cref="ArgumentNullException"><paramref name="session"/> is <see langword="null"/>.</exception>
        public ScriptedOperationDataAccess(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptedOperationDataAccess"/> class.
        /// </summary>
        /// <param name="datasourceName">The name of the datasource.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="datasourceName"/> is <see langword="null"/>.</exception>
        public ScriptedOperationDataAccess(string datasourceName)
        {
            if (datasourceName == null)
            {
                throw new ArgumentNullException("datasourceName");
            }

            _databaseContext = new DatabaseContext(datasourceName);
        }

        /// <summary>
        /// Gets the operations that match the specified interfaceName.
        /// </summary>
        /// <param name="interfaceName">Name of the interface.</param>
        public IEnumerable<ScriptedOperation> GetScriptedOperations(string interfaceName)
        {
            // Operations are linked to an interface through their handler category, matched on
            // handler number and category number.
            IQuery query = Select.From<unityscriptedoper>()
                .InnerJoin<unityhandlercat>()
                .On.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                .And.Column(unityscriptedoper.Columns.UNITYHANDCATNUM).Equals.Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                .Where.Column(unityhandlercat.Columns.INTERFACENAME).Equals.Value
                .EndQuery;

            var queryResult = _databaseContext.Execute(query, interfaceName);
            IList<ScriptedOperation> scriptedOperations = new List<ScriptedOperation>();
            // Rows without an operation data object are skipped. No match yields an empty list.
            foreach (var row in queryResult)
            {
                unityscriptedoper scriptedOper = row?.GetDataObject<unityscriptedoper>();
                if (scriptedOper != null)
                {
                    scriptedOperations.Add(new ScriptedOperation(scriptedOper));
                }
            }

            return scriptedOperations;
        }

        /// <summary>
        /// Gets the operation that matches the specified id and version.
        /// </summary>
        /// <param name="id">ID of the project.</param>
        /// <param name="version">Version of the project.</param>
        public ScriptedOperation GetScriptedOperationByProjectVersion(long id, long version)
        {
            // Finds the operation whose handler belongs to the assembly the given project version
            // is published as. An unpublished version (assembly 0) normally matches nothing and
            // returns null.
            IQuery query = Select.From<unityscriptedoper>()
                .InnerJoin<unityhandler>()
                .On.Column(unityhandler.Columns.UNITYHANDLERNUM).Equals.Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                .InnerJoin<unityprojectver>()
                .On.Column(unityhandler.Columns.UNITYASSEMBLYNUM).Equals.Column(unityprojectver.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectver.Columns.PROJECTVERSIONNUM).Equals.Value
                .EndQuery;

            IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, id, version);
            // SingleOrDefault throws if more than one operation matches, so a project version must
            // map to at most one operation.
            unityscriptedoper result = queryResult?.SingleOrDefault()?.GetDataObject<unityscriptedoper>();
            if (result != null)
            {
                return new ScriptedOperation(result);
            }

            return null;
        }

        /// <summary>
        /// Gets the scripted operation for the specific assembly.
        /// </summary>
        /// <param name="assemblyId">The assembly id.</param>
        public ScriptedOperation GetScriptedOperationForAssemby(long assemblyId)
        {
            // The handler category join matches both handler number and category number, so only
            // an operation whose category agrees with its handler is returned.
            IQuery query = Select.Columns(unityassemblyinfo.Columns.UNITYASSEMBLYNUM, unityscriptedoper.Columns.All)
                .From<unityscriptedoper>()
                .InnerJoin<unityhandlercat>()
                .On.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                .And.Column(unityscriptedoper.Columns.UNITYHANDCATNUM).Equals.Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                .InnerJoin<unityhandler>()
                .On.Column(unityhandlercat.Columns.UNITYHANDLERNUM).Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                .InnerJoin<unityassemblyinfo>()
                .On.Column(unityhandler.Columns.UNITYASSEMBLYNUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;

            IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, assemblyId);
            // Throws when the assembly has more than one matching operation; no match returns
            // null.
            unityscriptedoper oper = queryResult?.SingleOrDefault()?.GetDataObject<unityscriptedoper>();
            if (oper != null)
            {
                return new ScriptedOperation(oper);
            }

            return null;
        }

        /// <summary>
        /// Gets the all scripted operations.
        /// </summary>
        public IEnumerable<ScriptedOperation> GetAllScriptedOperations()
        {
            IQuery query = Select.From<unityscriptedoper>()
                                 .EndQuery;
            // Unfiltered read of the whole table; rows without a data object are skipped.
            var queryResult = _databaseContext.Execute(query);
            IList<ScriptedOperation> operations = new List<ScriptedOperation>();
            foreach (var aggregate in queryResult)
            {
                unityscriptedoper scriptedOper = aggregate?.GetDataObject<unityscriptedoper>();
                if (scriptedOper != null)
                {
                    operations.Add(new ScriptedOperation(scriptedOper));
                }
            }

            return operations;
        }

        /// <summary>
        /// Gets the scripted operation.
        /// </summary>
        /// <param name="name">Name of the operation.</param>
        /// <returns>If operation exists, returns the operation, else returns null</returns>
        public ScriptedOperation GetScriptedOperation(string name)
        {
            IQuery query = Select.From<unityscriptedoper>()
                                 .Where.Column(unityscriptedoper.Columns.UNITYOPERNAME).Equals.Value
                                 .EndQuery;
            IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, name);
            // Names are expected to be unique; a duplicate name makes SingleOrDefault throw
            // instead of picking one.
            unityscriptedoper operation = queryResult?.SingleOrDefault()?.GetDataObject<unityscriptedoper>();
            if (operation != null)
            {
                return new ScriptedOperation(operation);
            }

            return null;
        }

        /// <summary>
        /// Gets the scripted operation by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>If operation exists, returns the operation, else returns null</returns>
        public ScriptedOperation GetScriptedOperation(long id)
        {
            IQuery query = Select.From<unityscriptedoper>()
                                 .Where.Column(unityscriptedoper.Columns.UNITYOPERNUM).Equals.Value
                                 .EndQuery;
            IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, id);
            // Returns null for an unknown ID; a duplicate ID throws.
            unityscriptedoper operation = queryResult?.SingleOrDefault()?.GetDataObject<unityscriptedoper>();
            if (operation != null)
            {
                return new ScriptedOperation(operation);
            }

            return null;
        }

        /// <summary>
        /// Deletes the UNITYSCRIPTEDOPER.
        /// </summary>
        /// <param name="name">Name of the operation.</param>
        public void DeleteUnityScriptedOper(string name)
        {
            // Removes every row with this name; a name with no rows deletes nothing and does not
            // fail.
            IModifierQuery query = Delete<unityscriptedoper>.Where.Column(unityscriptedoper.Columns.UNITYOPERNAME).Equals.Value
                                                            .EndQuery;

            _databaseContext.Execute(query, name);
        }

        /// <summary>
        /// Updates the UNITYSCRIPTEDOPER.
        /// </summary>
        /// <param name="scriptedOper">The operation to update</param>
        public long UpdateUnityScriptedOperation(ScriptedOperation scriptedOper)
        {
            long rowsUpdated = 0;
            // Disposing the transaction without reaching Commit leaves the update uncommitted, so
            // an exception from Update returns nothing.
            using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
            {
                // Returns the count reported by Update, where 0 means no row matched the
                // operation.
                rowsUpdated = _databaseContext.Update(scriptedOper.DataObject);
                transaction.Commit();
            }

            return rowsUpdated;
        }

        /// <summary>
        /// Inserts the UNITYSCRIPTEDOPER.
        /// </summary>
        /// <param name="scriptedOper">The scripted operation to insert.</param>
        public void InsertUnityScriptedOperation(ScriptedOperation scriptedOper)
        {
            using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
            {
                // Insert is passed false as its second argument; the operation's key fields are
                // written as set on the object.
                _databaseContext.Insert(scriptedOper.DataObject, false);
                transaction.Commit();
            }
        }
    }
}
