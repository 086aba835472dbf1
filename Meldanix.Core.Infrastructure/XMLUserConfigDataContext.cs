/*
 * Reads, inserts and updates per-user XML configuration rows keyed by user number and context. The
 * queries run through a DatabaseContext that the caller supplies or that is built from a data
 * source name. Both static queries take positional values in the order their Value placeholders
 * appear, so each argument array must follow that order.
 */
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class XMLUserConfigDataContext : IXMLUserConfigDataContext
    {
        /// <summary>
        /// The parameterized database query for retrieving a xml settings file.
        /// </summary>
        private static IQuery _getSettingsFile = Select.From<xmluserconfig>()
            .Where.BeginScope
                .Column(xmluserconfig.Columns.USERNUM).Equals.Value.And
                .Column(xmluserconfig.Columns.CONTEXT).Equals.Value
            .EndScope
            .EndQuery;

        /// <summary>
        /// Only the checksum column is set. The first placeholder takes the new checksum and the
        /// next two take the user and context filters.
        /// </summary>
        private static IModifierQuery _updateCheckSumForConfig = Update<xmluserconfig>.Set.Column(xmluserconfig.Columns.XMLUSERCFGCHECKSUM).Equals.Value
            .Where.BeginScope
                .Column(xmluserconfig.Columns.USERNUM).Equals.Value.And
                .Column(xmluserconfig.Columns.CONTEXT).Equals.Value
            .EndScope
            .EndQuery;

        /// <summary>
        /// The database context to execute against.
        /// </summary>
        private DatabaseContext _context;

        public static IXMLUserConfigDataContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IXMLUserConfigDataContext Create(DatabaseContext context)
        {
            return new XMLUserConfigDataContext(context);
        }

        internal XMLUserConfigDataContext(DatabaseContext context)
        {
            _context = context;
        }

        public xmluserconfig GetSettingsFile(long userID, long context)
        {
            // Returns the first row matching this user and context, or the default value when none
            // matches.
            return _context.Execute(_getSettingsFile, new object[] { userID, context })
                .Select(x => x.GetDataObject<xmluserconfig>()).FirstOrDefault();
        }

        public long UpdateSettingsFile(long userID, long context, string checkSum)
        {
            // checkSum comes first because the SET placeholder precedes the WHERE placeholders.
            // The method passes back whatever count Execute returns.
            return _context.Execute(_updateCheckSumForConfig, new object[] { checkSum, userID, context }); 
        }

        public bool InsertSettingsFile(xmluserconfig settings)
        {
            return _context.Insert(settings, false);
        }
    }
}
