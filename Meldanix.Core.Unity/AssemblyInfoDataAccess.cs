using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Unity
{
    /// <summary>
    ///  Contains methods for action on unity assembly information data stored in the database.
    /// </summary>
    internal class AssemblyInfoDataAccess
    {
        // Fields ------------------------------------------------------------

        //database context
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="context">Database context required to execute queries</param>
        public AssemblyInfoDataAccess(DatabaseContext context)
        {
            // A null context is rejected up front, so every method can use _databaseContext
            // without checking it.
            _databaseContext = context ?? throw new ArgumentNullException("context");
        }

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="session">The existing user session under which to establish a database connection for this instance</param>
        public AssemblyInfoDataAccess(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // This constructor and the next each open their own DatabaseContext for the given data
            // source. They do not share one with other instances.
            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="datasourceName">Name of the database to connect to</param>
        public AssemblyInfoDataAccess(string datasourceName)
        {
            if (datasourceName == null)
            {
                throw new ArgumentNullException("datasourceName");
            }

            _databaseContext = new DatabaseContext(datasourceName);
        }

        /// <summary>
        ///   Inserts the assembly info into the database
        /// </summary>
        /// <param name="info">Assembly information</param>
        public void InsertAssemblyInfo(AssemblyInfo info)
        {
            // Even a single insert runs inside a transaction. If Insert throws, Commit is never
            // reached, and disposing the transaction leaves nothing committed.
            using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
            {
                // The second argument, false, is passed through to Insert on the context as it is.
                _databaseContext.Insert(info.DataObject, false);
                transaction.Commit();
            }
        }

        /// <summary>
        ///   Updates the assembly info in the database.
        /// </summary>
        /// <param name="info">Assembly information</param>
        public long UpdateAssemblyInfo(AssemblyInfo info)
        {
            long rows;
            using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
            {
                // The row count from Update is returned to the caller. A result of 0 means no
                // stored row matched the data object.
                rows = _databaseContext.Update(info.DataObject);
                transaction.Commit();
            }

            return rows;
        }


        /// <summary>
        ///   Gets the referenced assemblies of the given assembly from the database.
        /// </summary>
        /// <param name="assembly">The assembly whose references shall be returned.</param>
        /// <returns>
        ///   The referenced assemblies listed in the given assembly's metadata.
        /// </returns>
        internal IEnumerable<AssemblyInfo> GetAssemblyReferences(AssemblyInfo assembly)
        {
            // The join goes from the reference row's ASMREFERENCENUM to the assembly table. The
            // WHERE clause filters on the reference row's own assembly number, so the rows
            // returned are the assemblies that the given one points to, not the ones that point to
            // it.
            IQuery query = Select.Columns(unityassemblyinfo.Columns.All)
                .From<unityassemblyinfo>()
                .InnerJoin<unityassemblyref>().On.Column(unityassemblyref.Columns.ASMREFERENCENUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityassemblyref.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;

            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, assembly.ID);

            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                // Null results, or results without a unityassemblyinfo part, are skipped, so the
                // list holds only rows that could be mapped. An empty query result gives an empty
                // list, never null.
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }

        /// <summary>
        ///   Gets the specified assembly from the database.
        /// </summary>
        /// <param name="fullname">Full name of the assembly, as returned by AssemblyName.ToString()</param>
        /// <returns>
        ///   The returned assembly.
        /// </returns>
        /// <remarks>
        ///   The return assemblies will include assemblies with identical references (that is, assemblies will no longer be returned
        ///   with a version number of 0.0.0.0 when another assembly with the same name exists with a specific version number).
        ///   Only the last version shall be returned.
        /// </remarks>
        internal AssemblyInfo GetAssemblyInfo(string fullname)
        {
            // Several rows may share the same full name. The highest assembly number is listed
            // first, so FirstOrDefault returns the most recently inserted record.
            IQuery query = Select.From<unityassemblyinfo>()
                .Where.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME).Equals.Value
                .OrderDescendingBy.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .EndQuery;
            
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, fullname);
            unityassemblyinfo resultAssemblyInfo = queryResults?.FirstOrDefault()?.GetDataObject<unityassemblyinfo>();
            if (resultAssemblyInfo != null)
            {
                return new AssemblyInfo(resultAssemblyInfo);
            }

            return null;
        }

        /// <summary>
        ///   Gets the specified assembly from the database.
        /// </summary>
        /// <param name="id">ID of the assembly.</param>
        /// <returns>
        ///   The returned assembly.
        /// </returns>
        public AssemblyInfo GetAssemblyInfo(long id)
        {
            IQuery query = Select.From<unityassemblyinfo>()
                .Where.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;
            
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, id);
            // The assembly number is matched exactly, so at most one row is expected.
            // SingleOrDefault throws if the table somehow holds duplicates.
            unityassemblyinfo resultAssemblyInfo = queryResults?.SingleOrDefault()?.GetDataObject<unityassemblyinfo>();
            if (resultAssemblyInfo != null)
            {
                return new AssemblyInfo(resultAssemblyInfo);
            }

            return null;
        }
        
        /// <summary>
        ///   Gets the specified assembly from the database based on name, hash, and matching assembly type.
        /// </summary>
        /// <param name="fullName">Assembly name, which is used with the LIKE operator to match on strong-named assemblies.</param>
        /// <param name="hash">Hash code.</param>
        /// <param name="filterTo">List of assembly types to filter to.</param>
        /// <returns>
        ///   The returned assembly, or null if none found.
        /// </returns>
        public AssemblyInfo GetAssemblyInfo(string fullName, string hash, params AssemblyType[] filterTo)
        {
            DynamicQuery query = new DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.Columns(unityassemblyinfo.Columns.All).From<unityassemblyinfo>().End);
            IList<object> parameters = new List<object>();
            // The parentheses group the type conditions, which are joined with Or, so that the
            // name and hash conditions after them still apply to every row. If filterTo is null or
            // empty, the parentheses enclose nothing. In that case the result depends on how the
            // query builder compiles an empty group.
            query.AddWhereLeftParenthesis();
            if (filterTo != null)
            {
                foreach (AssemblyType type in filterTo)
                {
                    query.Add(Meldanix.Data.DynamicQuery.Where.Column(unityassemblyinfo.Columns.ASSEMBLYTYPE).Equals.Value.End, Connector.Or);
                    // Parameters are positional, so each value must be added in the same order as
                    // its condition. Here that order is each type, then the name pattern, then the
                    // hash. The enum is boxed as a long to match the numeric column.
                    parameters.Add((long)type);
                }
            }
            query.AddWhereRightParenthesis();
            query.Add(Meldanix.Data.DynamicQuery.Where.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME).Like.Value.End);
            var asmName = new AssemblyName(fullName);
            // The name goes through AssemblyName so that it is parsed and written back in the
            // standard display form before the trailing "*" is appended. The pattern then matches
            // stored full names that start with that form and carry more after it. An unparsable
            // or null name makes the AssemblyName constructor throw before any query runs.
            parameters.Add(asmName + "*");
            query.Add(Meldanix.Data.DynamicQuery.Where.Column(unityassemblyinfo.Columns.HASHCODE).Equals.Value.End);
            parameters.Add(hash);

            IQuery compiledQuery = query.Compile();

            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(compiledQuery, parameters.ToArray());
            // SingleOrDefault throws if more than one row matches the type, name and hash
            // together. Callers therefore rely on that combination being unique in the table.
            unityassemblyinfo resultAssemblyInfo = queryResults?.SingleOrDefault()?.GetDataObject<unityassemblyinfo>();
            if (resultAssemblyInfo != null)
            {
                return new AssemblyInfo(resultAssemblyInfo);
            }

            return null;
        }

        /// <summary>
        ///   Gets the specified assembly from the database based on name and matching assembly type.
        /// </summary>
        /// <param name="fullName">Assembly name, which is used with the LIKE operator to match on strong-named assemblies.</param>
        /// <param name="filterTo">List of assembly types to filter to.</param>
        /// <returns>
        ///   The returned assembly.
        /// </returns>
        public AssemblyInfo GetAssemblyInfo(string fullName, AssemblyType[] filterTo)
        {
            DynamicQuery query = new DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.Columns(unityassemblyinfo.Columns.All).From<unityassemblyinfo>().End);
            IList<object> parameters = new List<object>();
            query.AddWhereLeftParenthesis();
            if (filterTo != null)
            {
                foreach (AssemblyType type in filterTo)
                {
                    query.Add(Meldanix.Data.DynamicQuery.Where.Column(unityassemblyinfo.Columns.ASSEMBLYTYPE).Equals.Value.End, Connector.Or);
                    parameters.Add((long)type);
                }
            }
            query.AddWhereRightParenthesis();
            query.Add(Meldanix.Data.DynamicQuery.Where.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME).Equals.Value.End);
            // This is an exact match on the full name, not a LIKE pattern. The string is passed as
            // it is, without being normalised through AssemblyName.
            parameters.Add(fullName);

            IQuery compiledQuery = query.Compile();

            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(compiledQuery, parameters.ToArray());
            // Unlike the overload that also takes a hash, this one takes the first row and does
            // not enforce a single match. If several rows share the name and one of the types, the
            // query gives no ordering, so which row comes back is not fixed.
            unityassemblyinfo resultAssemblyInfo = queryResults?.FirstOrDefault()?.GetDataObject<unityassemblyinfo>();
            if (resultAssemblyInfo != null)
            {
                return new AssemblyInfo(resultAssemblyInfo);
            }

            return null;
        }

        /// <summary>
        ///   Retrieves project assemblies for given project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>A list of project assemblies</returns>
        public IList<AssemblyInfo> GetAssemblyInfo(Project project)
        {
            IQuery query = Select.Columns(unityassemblyinfo.Columns.All)
                .From<unityassemblyinfo>()
                .InnerJoin<unityprojectver>().On.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).NotEquals.Value
                .EndQuery;
            
            // The second value, 0, excludes project version rows whose assembly number is 0. Such
            // rows belong to the project but have no assembly attached.
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, project.ID, 0);

            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }
        
        /// <summary>
        ///   Gets the imported assemblies (excluding custom assemblies).
        /// </summary>
        
        /// <returns>
        ///   The returned assemblies.
        /// </returns>
        public IEnumerable<AssemblyInfo> GetImportedAssemblies()
        {
            IQuery query = Select.From<unityassemblyinfo>()
                .Where.Column(unityassemblyinfo.Columns.ASSEMBLYTYPE).NotEquals.Value
                .OrderAscendingBy.Column(unityassemblyinfo.Columns.ASSEMBLYDISPNAME)
                    .OrderDescendingBy.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME)
                .EndQuery;
             
            // The value 2L is the custom assembly type.  Since the parameters are object references
            // and not numeric types, we need to specify a long here. Otherwise we get operator != is
            // ambiguous on operands of type long and int
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, 2L);
            
            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }

        /// <summary>
        ///   Gets the imported assemblies (excluding custom assemblies) of a specified status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>
        ///   The returned assemblies.
        /// </returns>
        public IEnumerable<AssemblyInfo> GetImportedAssemblies(AssemblyStatus status)
        {
            // Both conditions are bound in order: the type, then the status. The status enum is
            // cast to long for the same reason as the type value.
            IQuery query = Select.From<unityassemblyinfo>()
                .Where.Column(unityassemblyinfo.Columns.ASSEMBLYTYPE).NotEquals.Value
                .And.Column(unityassemblyinfo.Columns.ASSEMBLYSTATUS).Equals.Value
                .OrderAscendingBy.Column(unityassemblyinfo.Columns.ASSEMBLYDISPNAME)
                .OrderDescendingBy.Column(unityassemblyinfo.Columns.ASSEMBLYFULLNAME)
                .EndQuery;
            
            // The value 2L is the custom assembly type.  Since the parameters are object references
            // and not numeric types, we need to specify a long here. Otherwise we get operator != is
            // ambiguous on operands of type long and int
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, 2L, (long)status);
            
            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }
        
        /// <summary>
        ///   Gets the references for project version in the database.
        /// </summary>
        /// <param name="projectVersion">The project version.</param>
        /// <returns>
        ///   The project version references.
        /// </returns>
        public IList<AssemblyInfo> GetReferences(ProjectVersion projectVersion)
        {
            // The project number and version columns from unityprojectver are selected alongside
            // the assembly columns. This lets each result carry the project and version it is
            // attached to, not just the referencing project.
            IQuery query = Select.Columns(unityassemblyinfo.Columns.All, unityprojectver.Columns.UNITYPROJECTNUM, unityprojectver.Columns.PROJECTVERSIONNUM)
                .From<unityassemblyinfo>()
                .LeftOuterJoin<unityprojectver>().On.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .InnerJoin<unityprojectref>().On.Column(unityprojectref.Columns.UNITYASSEMBLYNUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityprojectref.Columns.UNITYPROJECTNUM).Equals.Value
                .And.Column(unityprojectref.Columns.PROJECTVERSIONNUM).Equals.Value
                .EndQuery;
            
            // The values are bound in order: the project id to the project number, then the
            // version to the version number.
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, projectVersion.ID, projectVersion.Version);
            
            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                unityprojectver versionInfo = result?.GetDataObject<unityprojectver>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(versionInfo != null
                        ? new AssemblyInfo(resultAssemblyInfo, versionInfo.unityprojectnum, versionInfo.projectversionnum)
                        : new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }

        /// <summary>
        ///   Gets the references for an assembly in the database.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>
        ///   The assembly's references.
        /// </returns>
        public IEnumerable<AssemblyInfo> GetReferences(AssemblyInfo assembly)
        {
            // This is the same query as GetAssemblyReferences. Both return the assemblies
            // referenced by the given assembly.
            IQuery query = Select.Columns(unityassemblyinfo.Columns.All)
                .From<unityassemblyinfo>()
                .InnerJoin<unityassemblyref>()
                .On.Column(unityassemblyref.Columns.ASMREFERENCENUM).Equals.Column(unityassemblyinfo.Columns.UNITYASSEMBLYNUM)
                .Where.Column(unityassemblyref.Columns.UNITYASSEMBLYNUM).Equals.Value
                .EndQuery;
            
            IEnumerable<AggregateDataObject> queryResults = _databaseContext.Execute(query, assembly.ID);
            
            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (AggregateDataObject result in queryResults)
            {
                unityassemblyinfo resultAssemblyInfo = result?.GetDataObject<unityassemblyinfo>();
                if (resultAssemblyInfo != null)
                {
                    assemblies.Add(new AssemblyInfo(resultAssemblyInfo));
                }
            }

            return assemblies;
        }
        
        /// <summary>
        ///   Obtains the max allowed size (in bytes) for the assembly description.
        /// </summary>
        /// <returns>The max assembly description length.</returns>
        public long GetMaxAllowedAssemblyDescriptionLength()
        {
            // The length comes from the table definition of the description column, not from any
            // stored data. It reflects the schema as the definition manager reports it.
            var columnDef = TableDefinitionManager.GetTableDefinition<unityassemblyinfo>(false).GetColumnDefinition(unityassemblyinfo.Columns.ASSEMBLYDESC);
            return columnDef.ColumnLength;
        }
    }
}
