/*
 * Exposes the connect string of an external SQL configuration as an environment value, but only
 * for config rows whose CONFIGTYPE is 1. The value comes from a second lookup: the
 * EXTERNALCONFIGNUM of the config item row selects a row in externalconfigsql, and the column
 * named by ValueLocator is read from that row. GetRowId identifies externalconfigsql rows by the
 * same number.
 */
using JetBrains.Annotations;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    internal class ExternalConfigSQLDefinition : StaticColumnValueDefinition, IRowIdentifier
    {
        public ExternalConfigSQLDefinition()
            : base(EnvironmentValueType.ExternalConfigSQL, MigrationItemType.ExternalConfigSQL, externalconfigsql.TableName,
                externalconfigsql.Columns.CONNECTSTRING)
        {
        }

        [CanBeNull]
        public override ValueWrapper GetSourceValue(MigrationItemType configType, DatabaseRow configItemRow, IEnvironmentValueReader valueReader)
        {
            // Any other CONFIGTYPE yields no value without querying the reader.
            if (configItemRow.GetColumnAsLong(externalconfigex.Columns.CONFIGTYPE) == 1)
            {
                // If the lookup fails, NoValue is returned below instead of an empty string.
                if (valueReader.TryGetSingleRow(
                    externalconfigsql.TableName,
                    externalconfigsql.Columns.EXTERNALCONFIGNUM,
                    configItemRow.GetColumnAsLong(externalconfigex.Columns.EXTERNALCONFIGNUM),
                    out DatabaseRow targetRow))
                {
                    return new ValueWrapper(targetRow.GetColumnAsString(ValueLocator.ColumnName));
                }
                return ValueWrapper.NoValue;
            }
            return ValueWrapper.NoValue;
        }

        public long GetRowId(TscRowWrapper row)
        {
            return row.Data.GetValueAsLong(externalconfigsql.Columns.EXTERNALCONFIGNUM);
        }
    }
}
