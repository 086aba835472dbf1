using System;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.Core.Configuration.Repository.Data;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
    /// <summary>
    /// Represents a generic table alter object script.
    /// </summary>
    public class AlterTableQuery : AlterQuery
    {
        private IAttribute[] _attributes;
        private IClassProperties _wvClass;
        private string _dataSourceName;

        /// <summary>
        /// The attributes array is held by reference, not copied.
        /// </summary>
        internal AlterTableQuery(DataObjectContainer.WVClass wvClass, IAttribute[] attributes, string dataSourceName):base(dataSourceName)
        {
            _wvClass = wvClass;
            _dataSourceName = dataSourceName;
            _attributes = attributes;
        }

        /// <summary>
        /// Gets the set of attributes for the object instance table.
        /// </summary>
        public IAttribute[] Attributes
        {
            get
            {
                return _attributes;
            }
        }

        /// <summary>
        /// Gets the work view class that the object instance table is being created for.
        /// </summary>
        internal IClassProperties WVClass
        {
            get
            {
                return _wvClass;
            }
        }

        /// <summary>
        /// Gets a value indicating if the work view class has institution enabled.
        /// </summary>
        public bool IncludeInstitution
        {
            get
            {
                // Institution support depends on the system-wide setting, not on the class.
                return SystemProperties.GetSystemProperties(DataSourceName).InstitutionLevel == InstitutionLevel.Multiple;
            }
        }
    }

    /// <summary>
    /// Represents a script to create a physical table in the database for an object instance.
    /// </summary>
    public class CreateTableQuery : AlterTableQuery
    {
        private string _tableName;
        Workview.Data.WVAdminOperationsDataAccess _adminDataAceess;

        internal CreateTableQuery(DataObjectContainer.WVClass wvClass, IAttribute[] attributes, string dataSourceName):
            base(wvClass, attributes, dataSourceName)
        {
            // The table name is fixed when the query is built, so later renames of the class do
            // not change which table is checked.
            _tableName = WVUtilities.GetWVClassTableName(wvClass);
            _adminDataAceess = new Workview.Data.WVAdminOperationsDataAccess(dataSourceName);
        }

        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Creation is skipped when the table already exists, so Execute can run again
                // without failing.
                if (!_adminDataAceess.CheckIfTableExists(_tableName))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().CreateWorkViewObjectInstanceTable(
                            DataSourceName, WVClass, Attributes);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the class name, ID and table name, keeping the
                // original as the inner exception.
                throw new Exception(
                    Localization.Strings.GetString(
                        "STR_RC_WV_CREATECLASS_OBJECTINSTANCETABLE_EXCEPTION",
                        WVClass.Name,
                        WVClass.ID,
                        _tableName),ex);
            }
        }

        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                // Rollback drops the table only if it exists; failures are logged and swallowed so
                // the remaining rollback steps still run.
                if (_adminDataAceess.CheckIfTableExists(_tableName))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceTable(
                            DataSourceName, WVClass);
                }
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
    }

    /// <summary>
    /// Represents a script to drop an object instance table from the database.
    /// </summary>
    public class DropTableQuery : AlterTableQuery
    {
        private string _tableName;
        Workview.Data.WVAdminOperationsDataAccess _adminDataAceess;

        internal DropTableQuery(DataObjectContainer.WVClass wvClass, IAttribute[] attributes, string dataSourceName) :
            base(wvClass, attributes, dataSourceName)
        {
            _tableName = WVUtilities.GetWVClassTableName(wvClass);
            _adminDataAceess = new Workview.Data.WVAdminOperationsDataAccess(dataSourceName);
        }

        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Dropping is skipped when the table is already gone.
                if (_adminDataAceess.CheckIfTableExists(_tableName))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceTable(
                            DataSourceName, WVClass);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(
                    Localization.Strings.GetString(
                        "STR_RC_WV_DELETECLASS_OBJECTINSTANCETABLE_EXCEPTION",
                        WVClass.Name,
                        WVClass.ID,
                        _tableName),ex);
            }
        }
        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                // Rollback recreates the table from the stored attributes; rows that were in the
                // dropped table are not restored.
                if (!_adminDataAceess.CheckIfTableExists(_tableName))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().CreateWorkViewObjectInstanceTable(
                            DataSourceName, WVClass, Attributes);
                }
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
    }
}
