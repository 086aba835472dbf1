/*
 * Stores per-user tab settings rows in medusertabsettings. GetSettings reads a user's rows ordered
 * by SEQNUM. UpdateSettings replaces them wholesale: it deletes every row for the user and then
 * inserts the supplied settings one by one.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class PersonalTabDocumentTypeSettingsDataAccess : DataAccessBase
    {
        private static IModifierQuery<medusertabsettings> _deleteSettings = 
            Meldanix.Data.Delete<medusertabsettings>.Where.Column(medusertabsettings.Columns.USERNUM).Equals.Value.EndQuery;

        private static IQuery _getSettings =
            Select.From<medusertabsettings>().Where.Column(medusertabsettings.Columns.USERNUM)
                .Equals.Value.OrderAscendingBy.Column(medusertabsettings.Columns.SEQNUM).EndQuery;

        public PersonalTabDocumentTypeSettingsDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        internal IEnumerable<PersonalTabDocumentTypeSettings> GetSettings(long userID)
        {
            return _getSettings
                .ExecuteListAs<DataObjectList<PersonalTabDocumentTypeSettings>>(NewDataOperation(), userID);
        }

        internal void UpdateSettings(long userID, IEnumerable<PersonalTabDocumentTypeSettings> settings)
        {
            // The delete and every insert run inside the using block of one
            // ObtainSustainedConnection call, which is disposed only after the last insert.
            using(ObtainSustainedConnection())
            {
                _deleteSettings.Execute(NewDataOperation(), userID);

                // An empty sequence leaves the user with no rows at all. The enumeration order
                // does not matter to readers, because GetSettings sorts by each row's SEQNUM.
                foreach(var setting in settings)
                {
                    Insert(setting);
                }
            }
        }
    }
}
