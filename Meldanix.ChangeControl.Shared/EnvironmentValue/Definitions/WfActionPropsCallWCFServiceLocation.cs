/*
 * Exposes the ServiceLocation action property as an environment value for six workflow item types,
 * from Action to PolicyDecision. IsEvRow matches actionprops rows whose PROPERTYNAME is
 * "ServiceLocation", ignoring case. It is given to the base class as the row predicate and reused
 * inside GetSourceValue. GetSourceValue gathers an item's actionprops rows by ACTIONNUM, keeps the
 * matching ones and allows at most one. GetRowId returns the ACTIONNUM that keys those rows.
 */
using System;
using System.Linq;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class WfActionPropsCallWCFServiceLocation : ConditionalColumnValueDefinition, IRowIdentifier
    {
        /// <summary>
        /// Every listed item type resolves through the same action ACTIONNUM lookup in
        /// GetSourceValue.
        /// </summary>
        private static readonly MigrationItemType[] _allConfigTypes =
        {
            MigrationItemType.Action,
            MigrationItemType.Element,
            MigrationItemType.EventHandler,
            MigrationItemType.Coordination,
            MigrationItemType.PolicyStep,
            MigrationItemType.PolicyDecision,
        };

        private const string ServiceLocationPropertyName = "ServiceLocation";
        
        public WfActionPropsCallWCFServiceLocation() : base(
            EnvironmentValueType.WFActionPropsCallWCFServiceLocation,
            _allConfigTypes,
            actionprops.TableName,
            actionprops.Columns.PROPERTYVALUE,
            IsEvRow)
        {
        }

        /// <summary>
        /// The comparison ignores case, so "servicelocation" and "SERVICELOCATION" both match.
        /// </summary>
        private static bool IsEvRow(DatabaseRow row)
        {
            return row.GetColumnAsString(actionprops.Columns.PROPERTYNAME)
                .EqualsIgnoreCultureIgnoreCase(ServiceLocationPropertyName);
        }

        /// <inheritdoc />
        public override ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            // Reads every actionprops row for the item's ACTIONNUM and maps each match to its
            // PROPERTYVALUE. For example, action 7 with properties ServiceLocation and Timeout
            // yields a one-element list.
            var value = valueReader.GetRowsFromTable(actionprops.TableName, actionprops.Columns.ACTIONNUM,
                    configItemRow.GetColumnAsLong(action.Columns.ACTIONNUM))
                .Where(IsEvRow)
                .Select(p => new ValueWrapper(p.GetColumnAsString(actionprops.Columns.PROPERTYVALUE)))
                .ToList();

            // Two rows for one action whose names match without regard to case would make the
            // source value ambiguous, so that case throws instead of picking one.
            if (value.Count > 1)
            {
                throw new InvalidOperationException(
                    $"The specified action property had more than one EV value");
            }

            // After the count check the list holds zero or one wrapper. An empty list makes
            // SingleOrDefault return null, which becomes NoValue.
            return value.SingleOrDefault() ?? ValueWrapper.NoValue;
        }

        /// <inheritdoc />
        public long GetRowId(TscRowWrapper row)
        {
            // Reads ACTIONNUM through GetColumn on the wrapper itself, whereas the scheduler
            // definitions go through row.Data.
            return (long) row.GetColumn(actionprops.Columns.ACTIONNUM).GetValue();
        }
    }
}
