using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// Provides methods to retrieve Change Control specific settings from the OnBase database
    /// </summary>
    public class ChangeControlDataAccess
    {
        private readonly DatabaseContext _dbContext;
        
        /// <summary>
        /// Reads the value column of the single system setting row keyed by CHG_EVM_URL.
        /// </summary>
        private static readonly IQuery _getEvmUrl = Select.Columns(systemsettings.Columns.SETTINGVALUE)
            .From<global::FenteLor.systemsettings>()
            .Where
            .Column(systemsettings.Columns.SETTINGNUM)
            .Equals.ConstantValue(SystemSetting.CHG_EVM_URL)
            .EndQuery;

        /// <summary>
        /// Only updates an existing row. If GetOrCreateEvmUrlSystemSetting has never run, there may
        /// be no row and nothing is stored.
        /// </summary>
        private static readonly IModifierQuery<systemsettings> _updateEvmUrl = Update<global::FenteLor.systemsettings>.Set
            .Column(systemsettings.Columns.SETTINGVALUE).Equals.Value
            .Where
            .Column(systemsettings.Columns.SETTINGNUM)
            .Equals.ConstantValue(SystemSetting.CHG_EVM_URL)
            .EndQuery;

        public ChangeControlDataAccess(string dataSourceName)
        {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        /// <summary>
        /// If an EVM Url is set then it will be returned otherwise an empty
        /// string will be returned
        /// </summary>
        public string GetOrCreateEvmUrlSystemSetting()
        {
            var evmUrlSetting = _dbContext.Execute(_getEvmUrl)
                .Select(ado => ado.GetDataObject<systemsettings>()).FirstOrDefault();
            // A row whose value is null still counts as an existing row, so no second row is
            // inserted for the same key.
            if (evmUrlSetting != null)
            {
                return evmUrlSetting.settingvalue ?? string.Empty;
            }
            
            //set system setting value for just key if it does not already exist
            //this way we can avoid breaking existing customers that are already using the CHG_EVM_URL in a custom way
            var newEvmUrlSetting = new systemsettings{ settingnum = (long) SystemSetting.CHG_EVM_URL, settingname = SystemSetting.CHG_EVM_URL.ToString() };
            _dbContext.Insert(newEvmUrlSetting, false);
            return string.Empty;
        }

        public void SetEvmUrl(string url)
        {
            _dbContext.Execute(_updateEvmUrl, url);
        }
    }
}
