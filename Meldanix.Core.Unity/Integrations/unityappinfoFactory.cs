/*
 * Converts Integrations into unityappinfo rows. Create copies every field and then clears the
 * row's dirty-column tracking, so the row starts marked as existing and unchanged. MergeChanges
 * builds on that row and writes all of the changed Integration's values over it. Any column
 * tracking recorded after the clear therefore comes only from writing the changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using FenteLor;

namespace Meldanix.Core.Unity.Integrations
{
    [SuppressMessage("SonarQube", "S110", Scope = "type", Justification = "Foreigh source data should only be used during 'IntegrationAccessor'")]
    internal class unityappinfoFactory
    {
        public unityappinfo Create(Integration source)
        {
            var target = new unityappinfo();
            // Rows built here are marked as existing.
            target.IsNew = false;
            SetAllValues(target, source);
            // Clearing after SetAllValues keeps the copied baseline values from counting as
            // changes.
            target.ClearDirtyColumns();
            return target;
        }

        public unityappinfo MergeChanges(Integration source, Integration changes)
        {
            var target = Create(source);
            // All seven columns are written again, not only the differing ones; whether an
            // unchanged value is tracked as dirty depends on unityappinfo.
            SetAllValues(target, changes);
            return target;
        }

        [SuppressMessage("SonarQube", "S1144", Justification = "\"Unused\" Sonarqube violation")]
        private static void SetAllValues(unityappinfo target, Integration source)
        {
            // The typed id is cast explicitly to the row's Int64 column.
            target.unityappnum = (Int64)source.Id;
            target.unityappname = source.Name;
            // A null owner is stored as user number 0, which IntegrationFactory reads back as no
            // owner.
            target.usernum = source.Owner != null ? source.Owner.ID : 0;
            target.lastmodified = source.LastModifiedTime;
            target.unityappdesc = source.Description;
            target.unityappstatus = unityappinfoUtilities.ConvertToDatabaseValue(source.Status);
            target.identityname = source.IdentityName;
        }

        private static class unityappinfoUtilities
        {
            public static Int64 ConvertToDatabaseValue(Integration.Statuses target)
            {
                // Unknown, and any enum value outside the defined set, is stored as 0.
                switch (target)
                {
                    case Integration.Statuses.Disabled: return 1;
                    case Integration.Statuses.Activated: return 2;
                    case Integration.Statuses.Deactivated: return 3;
                    default: return 0;
                }
            }
        }
    }
}
