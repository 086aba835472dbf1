/*
 * Reads and writes the configuration-loader URL system setting through one DatabaseContext opened
 * on the given data source. GetOrCreateConfigUrlSystemSetting returns the stored value, or inserts
 * a row carrying that setting's number and name and returns an empty string. SetConfigUrl updates
 * the value of the row with that setting number, so it depends on such a row already existing.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// OBAConfigurationDataAccess with queries to OnBase DB cannot use RepositoryDataAccess
    /// because of its constructor. That constructor sets org context which will throw off
    /// OB tenancy. If more queries are added, add more methods to this class.
    /// </summary>
    public class OnBaseConfigurationDataAccess
    {
        private readonly DatabaseContext _dbContext;

        public OnBaseConfigurationDataAccess(string dataSourceName)
        {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        /// <summary>
        /// The setting number is a constant in the query, so the query is built once and shared by
        /// every instance.
        /// </summary>
        private static readonly IQuery _getConfigUrl = Select
            .Columns(systemsettings.Columns.SETTINGVALUE)
            .From<systemsettings>()
            .Where.Column(systemsettings.Columns.SETTINGNUM)
            .Equals.ConstantValue(SystemSetting.ConfigurationLoaderURL)
            .EndQuery;

        public string GetOrCreateConfigUrlSystemSetting()
        {
            var currentSetting = _dbContext
                .Execute(_getConfigUrl)
                .Select(ado => ado.GetDataObject<systemsettings>())
                .Select(x => x.settingvalue)
                .FirstOrDefault();

            // FirstOrDefault gives null when no row matches, which leads to inserting the setting
            // below.
            if (currentSetting != null)
            {
                return currentSetting;
            }

            var systemSetting = new systemsettings {
                settingnum = (long)SystemSetting.ConfigurationLoaderURL,
                settingname = SystemSetting.ConfigurationLoaderURL.ToString()
            };

            _dbContext.Insert(systemSetting);

            // The inserted row has no value set, so callers get an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// The Value slot is filled by the url passed to Execute in SetConfigUrl, while the setting
        /// number stays fixed.
        /// </summary>
        private static readonly Meldanix.Data.IModifierQuery<systemsettings> _updateConfigUrl =
            Update<systemsettings>.Set
            .Column(systemsettings.Columns.SETTINGVALUE).Equals.Value
            .Where.Column(systemsettings.Columns.SETTINGNUM).Equals.ConstantValue(SystemSetting.ConfigurationLoaderURL)
            .EndQuery;

        public void SetConfigUrl(string url)
        {
            _dbContext.Execute(_updateConfigUrl, url);
        }
    }
}
