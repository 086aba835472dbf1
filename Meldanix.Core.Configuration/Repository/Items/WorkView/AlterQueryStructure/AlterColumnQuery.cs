using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure;
using Meldanix.Core.Workview.Data;
using data = FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
    /// <summary>
    /// Represents a script to make a change to the existing attributes for data.
    /// </summary>
    public class AlterColumnQuery : AlterQuery
    {
        private Meldanix.WorkView.IAttribute[] _newAttributes;
        private Meldanix.WorkView.IAttribute[] _currentAttributes;
        private WVClass _wvClass;
        private string _tableName;
        private string _dataSourceName;

        /// <summary>
        /// This form leaves the attribute arrays and data source field unset; subclasses built with
        /// it rely only on the table name and class.
        /// </summary>
        internal AlterColumnQuery(string dataSourceName, WVClass wvClass):base(dataSourceName)
        {
            _wvClass = wvClass;
            _tableName = WVUtilities.GetWVClassTableName(wvClass);
        }

        internal AlterColumnQuery(WVClass wvClass, Meldanix.WorkView.IAttribute[] currentAttributes, Meldanix.WorkView.IAttribute[] newAttributes, string dataSourceName) :
            base(dataSourceName)
        {
            _wvClass = wvClass;
            _tableName = WVUtilities.GetWVClassTableName(wvClass);
            _currentAttributes = currentAttributes;
            _newAttributes = newAttributes;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets the name of the object instance table for the work view class being altered.
        /// </summary>
        protected internal string TableName
        {
            get
            {
                return _tableName;
            }
        }

        /// <summary>
        /// Gets the work view class being modified.
        /// </summary>
        internal WVClass WVClass
        {
            get
            {
                return _wvClass;
            }
        }

        /// <summary>
        /// Gets the new desired column attributes for the work view class being modified.
        /// </summary>
        internal Meldanix.WorkView.IAttribute[] NewAttributes
        {
            get
            {
                return _newAttributes;
            }
        }

        /// <summary>
        /// Gets the existing column attributes for the work view class being modified.
        /// </summary>
        internal Meldanix.WorkView.IAttribute[] CurrentAttributes
        {
            get
            {
                return _currentAttributes;
            }
        }
    }

    /// <summary>
    /// Represents a script for to add an attribute to the object instance table for data.
    /// </summary>
    public class AddColumnQuery : AlterColumnQuery
    {
        private data::rmattribute _newAttribute;
        private string _columnName;
        private bool _columnsAdded;

        internal AddColumnQuery(WVClass wvClass, Meldanix.WorkView.IAttribute[] currentAttributes, Meldanix.WorkView.IAttribute[] newAttributes, string dataSourceName) :
            base(wvClass, currentAttributes, newAttributes, dataSourceName)
        {
            // Only the first new attribute is used for the existence check and messages; the
            // factory call still receives every new attribute.
            _newAttribute = this.NewAttributes[0].DataObject;
            Meldanix.Data.DataType dataType;
            _columnName = WVUtilities.GetColumnInfo(_newAttribute, out dataType);
        }

        #region AlterTableActionItem Members

        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                // If the first new attribute's column already exists, no columns are added at all.
                if (!this.AdminDataAccess.CheckIfTableColumnExists(this.TableName, _columnName))
                {
                    _columnsAdded = true;
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().AddWorkViewObjectInstanceTableColumns(
                            DataSourceName, WVClass, CurrentAttributes.ToList(), NewAttributes.ToList());
                }
            }
            catch (Exception ex)
            {
                Meldanix.Data.DataType dataType;
                var columnName = WVUtilities.GetColumnInfo(_newAttribute, out dataType);
                throw new Exception(
                    Localization.Strings.GetString(
                        "STR_OS_ADDATTRIBUTE_OBJECTINSTANCETABLE_EXCEPTION1",
                        _newAttribute.attributename,
                        _newAttribute.attributeid,
                        columnName,
                        TableName), ex);
            }
        }

        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                //Merge current attributes along with the attributes we tried to add.
                //We are doing this because current attributes are required to drop them
                //and since our rollback will logandignore the exception, it does not really
                //matter if the current attributes don't exist for the table.
                if (!_columnsAdded)
                {
                    return;
                }
                var mergedAttributes = CurrentAttributes.ToList();
                // Columns are dropped without checking that they exist, unlike the other
                // rollbacks.
                mergedAttributes.AddRange(NewAttributes);
                Common.Core.ServiceProvider
                    .GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceTableColumns(
                        DataSourceName, WVClass, mergedAttributes.ToList(), NewAttributes);
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
        #endregion

    }

    /// <summary>
    /// Represents a script for updating a current alpha numeric column based on attribute length changing
    /// </summary>
    public class UpdateAlphaNumericColumnLengthQuery : AlterColumnQuery
    {
        private IAttribute _oldAttr;
        private IAttribute _newAttr;

        internal UpdateAlphaNumericColumnLengthQuery(WVClass wvClass, IAttribute oldAttribute, IAttribute newAttribute, string dataSourceName) :
            base(dataSourceName, wvClass)
        {
            _oldAttr = oldAttribute;
            _newAttr = newAttribute;
        }

        #region AlterTableActionItem Members
        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                Meldanix.Data.DataType dataType;
                var columnName = WVUtilities.GetColumnInfo(_newAttr.DataObject, out dataType);
                // The length is changed only for alphanumeric columns shorter than 256; other
                // types or longer lengths leave the column as it is.
                if (dataType == Meldanix.Data.DataType.AlphaNumeric && _newAttr.DataObject.datalength < 256)
                {
                    AdminDataAccess.UpdateAlphnumericAttributeColumnLength(this.TableName, columnName, _newAttr.DataObject.datalength);
                }
            }
            catch (Exception ex)
            {
                // The original exception is reduced to its message; its stack trace is not kept.
                throw new Exception(string.Format("Exception while updating attribute length:{0}", ex.Message));
            }
        }

        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                Meldanix.Data.DataType dataType;
                var columnName = WVUtilities.GetColumnInfo(_oldAttr.DataObject, out dataType);
                // Rollback applies the old attribute's length under the same rule, so a change
                // across the 256 limit is not undone.
                if (dataType == Meldanix.Data.DataType.AlphaNumeric && _oldAttr.DataObject.datalength < 256)
                {
                    AdminDataAccess.UpdateAlphnumericAttributeColumnLength(this.TableName, columnName, _oldAttr.DataObject.datalength);
                }
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a script for updating a decimal column with new precision
    /// </summary>
    public class UpdateDecimalColumnPrecisionQuery : AlterColumnQuery
    {
        private IAttribute _oldAttr;
        private IAttribute _newAttr;

        internal UpdateDecimalColumnPrecisionQuery(WVClass wvClass, IAttribute oldAttribute, IAttribute newAttribute, string dataSourceName) :
            base(dataSourceName, wvClass)
        {
            _oldAttr = oldAttribute;
            _newAttr = newAttribute;
        }

        #region AlterTableActionItem Members
        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                Meldanix.Data.DataType dataType;
                var columnName = WVUtilities.GetColumnInfo(_newAttr.DataObject, out dataType);
                // For decimal columns the precision is taken from the attribute's datalength.
                if (dataType == Meldanix.Data.DataType.Decimal)
                {
                    AdminDataAccess.UpdateDecimalAttributeColumnPrecision(this.TableName, columnName, _newAttr.DataObject.datalength);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Exception while updating decimal attribute precision:{0}", ex.Message));
            }
        }

        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                Meldanix.Data.DataType dataType;
                var columnName = WVUtilities.GetColumnInfo(_oldAttr.DataObject, out dataType);
                if (dataType == Meldanix.Data.DataType.Decimal)
                {
                    AdminDataAccess.UpdateDecimalAttributeColumnPrecision(this.TableName, columnName, _oldAttr.DataObject.datalength);
                }
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents script for updating index for data.
    /// </summary>
    public class AddColumnIndex : AlterColumnQuery
    {
        /// <summary>
        /// An index query has no current attributes and exactly one new attribute.
        /// </summary>
        internal AddColumnIndex(WVClass wvClass, IAttribute indexAttribute, string dataSourceName) :
            base(wvClass, new IAttribute[0], new IAttribute[1] { indexAttribute }, dataSourceName)
        {
        }

        #region AlterTableActionItem Members

        /// <summary>
        /// <see cref="AlterQuery.Execute"/>
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The index name is "i_" plus the attribute ID, e.g. attribute 105 gives "i_105";
                // an existing index is left alone.
                if (!this.AdminDataAccess.CheckIfIndexExists(this.TableName, string.Format("i_{0}", NewAttributes[0].DataObject.attributeid)))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().AddWorkViewObjectInstanceTableIndexes(
                            DataSourceName, WVClass, NewAttributes.ToList());
                }
            }
            catch (Exception ex)
            {
                throw new Exception(
                    string.Format("Cannot Add Index for the attribute {0} for class {1} , Detailed Exception:{2}",
                    NewAttributes[0].DataObject.attributename, WVClass.Name, ex.Message));
            }
        }

        /// <summary>
        /// <see cref="AlterQuery.Rollback"/>
        /// </summary>
        public override void Rollback()
        {
            try
            {
                // The index is dropped only if it exists under that same name.
                if (AdminDataAccess.CheckIfIndexExists(this.TableName, string.Format("i_{0}", NewAttributes[0].DataObject.attributeid)))
                {
                    Common.Core.ServiceProvider
                        .GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceTableIndexes(
                            DataSourceName, WVClass, NewAttributes.ToList());
                }
            }
            catch (Exception ex)
            {
                //Ignore the exception and log it.
                Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(ex);
            }
        }
        #endregion
    }
}
