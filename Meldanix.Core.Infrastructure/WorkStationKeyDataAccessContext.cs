using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides access to retrieve a workstation's public key as well as add new ones to the datasource.
    /// </summary>
    public class WorkStationKeyDataAccessContext : IWorkStationKeyDataAccessContext
    {

        /// <summary>
        /// The parameterized database query for retrieving a workstations public key.
        /// </summary>
        private static IQuery _getWorkstationKey = Select.From<workstationkey>()
            .Where.BeginScope
                .Column(workstationkey.Columns.REGISTERNUM).Equals.Value.And
                .Column(workstationkey.Columns.INSTITUTIONNUM).Equals.Value.And
                .Column(workstationkey.Columns.APPCONTEXT).Equals.Value
            .EndScope
            .EndQuery;

        /// <summary>
        /// Parameters bind in the order the Value placeholders appear, so the new public key comes
        /// first and the three key columns follow; the argument array in UpdatePublicKey must keep
        /// that order.
        /// </summary>
        private static IModifierQuery _updatePublicKey = Update<workstationkey>.Set.Column(workstationkey.Columns.PUBLICKEY).Equals.Value
            .Where.BeginScope
                .Column(workstationkey.Columns.REGISTERNUM).Equals.Value.And
                .Column(workstationkey.Columns.INSTITUTIONNUM).Equals.Value.And
                .Column(workstationkey.Columns.APPCONTEXT).Equals.Value
            .EndScope
            .EndQuery;

        /// <summary>
        /// Removes every row matching the same three columns used by the lookup, so a revoke clears
        /// any duplicates that share a register, institution and context.
        /// </summary>
        private static IModifierQuery _revokePublicKey = Delete<workstationkey>
            .Where.Column(workstationkey.Columns.REGISTERNUM).Equals.Value.And
                .Column(workstationkey.Columns.INSTITUTIONNUM).Equals.Value.And
                .Column(workstationkey.Columns.APPCONTEXT).Equals.Value
            .EndQuery;
        
        /// <summary>
        /// The database context to execute against.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Basic Constructor for this class.
        /// Note: Requires the database context to be created externally
        /// </summary>
        /// <param name="context"></param>
        internal WorkStationKeyDataAccessContext(DatabaseContext context)
        {
            // The context is stored as given and never checked for null, so a null context fails
            // only on the first query.
            _context = context;
        }

        /// <summary>
        /// Establish a data context for retrieving a specific workstations public key. 
        /// Note: Creates the database context explicitly (external access requested this approach).
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        public static IWorkStationKeyDataAccessContext Create(string dataSourceName)
        {
            // Each call opens a new DatabaseContext for the named data source; callers that
            // already hold one should use the overload below to share it.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Establish a data context for retrieving a specific workstations public key.
        /// Note: requires the database context to be created externally
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static IWorkStationKeyDataAccessContext Create(DatabaseContext context)
        {
            return new WorkStationKeyDataAccessContext(context);
        }

        /// <summary>
        /// Retrieve a workstations public key.
        /// </summary>
        /// <param name="workstationID"></param>
        /// <param name="institutionID"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public workstationkey GetPublicKey(long workstationID, long institutionID, long context)
        {
            // Arguments follow the order of the Where clause: register, institution, then context.
            // Returns null when no row matches, and only the first row when several do.
            return _context.Execute(_getWorkstationKey, new object[] {workstationID, institutionID ,context })
                .Select(x => x.GetDataObject<workstationkey>()).FirstOrDefault(); 
        }

        /// <summary>
        /// Inserts a new public key.
        /// </summary>
        /// <param name="wrkstkey"></param>
        /// <returns></returns>
        public bool InsertPublicKey(workstationkey wrkstkey)
        {
            // Delegates to the shared insert; the boolean result is passed straight back to the
            // caller.
            return _context.Insert<workstationkey>(wrkstkey, false);
        }

        /// <summary>
        /// Revokes an existing public key.
        /// </summary>
        /// <param name="workstationID"></param>
        /// <param name="institutionID"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public long RevokePublicKey(long workstationID, long institutionID, long context)
        {
            // Returns the number of rows removed, so zero means no key existed for that register,
            // institution and context.
            return _context.Execute(_revokePublicKey, new object[] { workstationID, institutionID, context });
        }

        /// <summary>
        /// Updates an existing public key.
        /// </summary>
        /// <param name="workstationID"></param>
        /// <param name="institutionID"></param>
        /// <param name="context"></param>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public long UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey)
        {
            // The public key comes first to match the Set placeholder ahead of the Where
            // placeholders. Returns the rows changed, so zero means no existing row and nothing is
            // inserted.
            return _context.Execute(_updatePublicKey, new object[] { publicKey, workstationID, institutionID, context });
        }
    }
}
