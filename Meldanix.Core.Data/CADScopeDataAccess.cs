using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Encapsulates the access creation for classifier Sheet scopes
    /// </summary>
    public class CADScopeDataAccessRegistry
    {
        
        /// <summary>
        /// Lazy gives thread-safe creation of the single instance on first access to Instance.
        /// </summary>
        public static Lazy<CADScopeDataAccessRegistry> _instance = new Lazy<CADScopeDataAccessRegistry>(() => new CADScopeDataAccessRegistry());

        /// <summary>
        /// A singleton object
        /// </summary>
        public static CADScopeDataAccessRegistry Instance { get { return _instance.Value; } }

        private CADScopeDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory value. This can only be called once per running instance.
        /// </summary>
        /// <param name="factory">the factory to use for access creation</param>
        public void InitializeFactory(ICADScopeDataAccessFactory factory)
        {
            // A later call replaces the factory; any access created earlier keeps the factory it
            // was made from.
            _factory = factory;
        }

        internal ICADScopeDataAccessFactory GetService()
        {
            // Falls back to a new default factory on each call until one is registered.
            return _factory ?? new CADScopeDataAccessFactory();
        }

        private ICADScopeDataAccessFactory _factory;
    }

    internal class CADScopeDataAccessFactory : ICADScopeDataAccessFactory
    {
        public ICADScopeDataAccess Create(Session session)
        {
            return new CADScopeDataAccess(session);
        }
    }

    internal class CADScopeDataAccess : DataAccessBase, ICADScopeDataAccess
    {
        private Session _session;

        /// <summary>
        /// The data source comes from the session, and the session is kept for OnSessionAttach.
        /// </summary>
        internal CADScopeDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Attaches the constructing session to every data operation this access opens.
            obj.SessionObject = _session;
        }

        private static IQuery idQuery =
            Select.From<cadscope>()
            .Where.Column(cadscope.Columns.CADSCOPENUM)
            .Equals.Value
            .EndQuery;

        private static IQuery nameQuery =
            Select.From<cadscope>()
            .Where.Column(cadscope.Columns.CADSCOPENAME)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters on id greater than or equal to a value; GetAllCADScopes passes 0, so ids of 0
        /// and above come back in ascending order.
        /// </summary>
        private static IQuery allQuery =
            Select.From<cadscope>()
            .Where.Column(cadscope.Columns.CADSCOPENUM)
            .GreaterThanEquals.Value
            .OrderAscendingBy
            .Column(cadscope.Columns.CADSCOPENUM)
            .EndQuery;

        /// <summary>
        /// Distinct means each stripped path appears once, however many file rows share it.
        /// </summary>
        private static IQuery _getPathsByID =
            Select.Distinct
            .Columns(
                originalfilename.Columns.STRIPPEDPATH
            )
            .From<originalfilename>()
            .Where
            .Column(originalfilename.Columns.CADSCOPENUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets a single cadscope object by id
        /// </summary>
        /// <param name="id">the id to retrieve</param>
        /// <returns>a cadscope object or null</returns>
        public cadscope GetCADScopeById(long id)
        {
            return idQuery.Execute<cadscope>(
                NewDataOperation(),
                id
            );
        }

        /// <summary>
        /// Gets the cadscope by its name
        /// </summary>
        /// <param name="name">the name of the cad scope to find</param>
        /// <returns>a cad scope or null if nothing was found</returns>
        public cadscope GetCADScopeByName(string name)
        {
            return nameQuery.Execute<cadscope>(
                NewDataOperation(),
                name
            );
        }

        /// <summary>
        /// Returns a list of paths associated to a scopeid
        /// </summary>
        /// <param name="id">the id to use in fetching paths</param>
        /// <returns>a list of paths</returns>
        public List<string> GetPathsByScopeId(long id)
        {
            // Only the strippedpath column is selected, so the other fields of each row are not
            // filled.
            return new List<string>(
                _getPathsByID.ExecuteList<originalfilename>(
                NewDataOperation(),
                id)
                .Select(p => p.strippedpath)
            );
        }

        /// <summary>
        /// Returns a list of all cad scopes by id
        /// </summary>
        /// <returns>a list of cad scopes</returns>
        public DataObjectList<cadscope> GetAllCADScopes()
        {
            // The 0 lower bound returns every scope with a non-negative id.
            return allQuery.ExecuteList<cadscope>(
                NewDataOperation(),
                0
            );
        }

        /// <summary>
        /// Adds a cad scope to the database for use by classifiers
        /// </summary>
        /// <param name="name">the name of the scope</param>
        /// <param name="scopepath">the path the scope will take</param>
        /// <param name="flags">any flags needed</param>
        public cadscope AddCADScope(string name, string scopepath, long flags)
        {
            var scope = new cadscope();
            scope.cadscopename = name;
            scope.cadscopepath = scopepath;
            scope.flags = flags;

            // The result of Insert is ignored, so the scope is returned even when the insert
            // reports failure.
            NewDataOperation().Insert(scope);
            return scope;
        }
    }
}
