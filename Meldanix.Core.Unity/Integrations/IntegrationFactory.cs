/*
 * Builds Integration objects from unityappinfo rows and supplies a standard default Integration
 * and the current modification time. Row values are copied directly, and the stored status number
 * is mapped to Integration.Statuses. The owner is resolved from the cached user list of the data
 * source given to the constructor. A related Integration's owner is reused instead when its ID
 * matches the row's user number, which avoids that lookup.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Meldanix.Core.Unity.Utilities;
using FenteLor;

namespace Meldanix.Core.Unity.Integrations
{
    internal class IntegrationFactory
    {
        private readonly String _dataSourceName;

        private String DataSourceName =>
            _dataSourceName;

        public IntegrationFactory(String dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Static and independent of any data source: it has fixed id 1, Activated status, an empty
        /// identity name, no owner and a default LastModifiedTime.
        /// </summary>
        public static Integration CreateStandardDefault()
        {
            return new Integration.Builder()
            {
                Id = new LongId<Integration>(1),
                Name = "Unassigned",
                Description = "The generic placeholder for integrations without an identity.",
                Status = Integration.Statuses.Activated,
                IdentityName = String.Empty,
            }.Build();
        }

        public Integration Create(unityappinfo source)
        {
            var builder = new Integration.Builder();
            CopySimpleValues(builder, source);
            builder.Owner = MaybeLookupOwner(source);
            return builder.Build();
        }

        public Integration Create(unityappinfo source, Integration related)
        {
            var builder = new Integration.Builder();
            CopySimpleValues(builder, source);
            // Reads related.Owner directly, so a null related Integration throws
            // NullReferenceException; use the one-argument overload when no related value exists.
            builder.Owner = GetRelatedOwnerOrMaybeLookup(source, related.Owner);
            return builder.Build();
        }

        [SuppressMessage("SonarQube", "S1452", Justification = "Intentional")]
        public static DateTime GetCurrentModificationTime()
        {
            // UTC avoids local-time and daylight-saving differences between machines writing
            // LastModifiedTime.
            return DateTime.UtcNow;
        }

        [SuppressMessage("SonarQube", "S1144", Justification = "\"Unused\" Sonarqube violation")]
        private static void CopySimpleValues(Integration.Builder builder, unityappinfo source)
        {
            builder.Id = new LongId<Integration>(source.unityappnum);
            builder.Name = source.unityappname;
            builder.Description = source.unityappdesc;
            // Status arrives as an Int64 code and is mapped through the nested utility rather than
            // cast, so undefined codes become Unknown.
            builder.Status = IntegrationStatusesUtilities.ConvertToIntegrationStatus(source.unityappstatus);
            builder.LastModifiedTime = source.lastmodified;
            builder.IdentityName = source.identityname;
        }

        private UserInfo MaybeLookupOwner(unityappinfo source)
        {
            // User number 0 means no owner, so null is returned without touching the user cache.
            if (source.usernum == 0)
            {
                return null;
            }

            // A non-zero user number missing from the data source's cached user list is an error
            // rather than a null owner.
            var result =
                UserInfoList.GetCachedUserInfo(DataSourceName)
                    .Find(source.usernum);

            if (result == null)
            {
                throw CreateUnknownOwnerIdException(source);
            }

            return result;
        }

        [SuppressMessage("SonarQube", "S1452", Justification = "Intentional")]
        private UserInfo GetRelatedOwnerOrMaybeLookup(unityappinfo source, UserInfo related)
        {
            // For example, a related owner with ID 12 and a row usernum of 12 reuses the related
            // object. A usernum of 15 falls back to a cache lookup, and a usernum of 0 gives null.
            if (related == null ||
                related.ID != source.usernum)
            {
                return MaybeLookupOwner(source);
            }

            return related;
        }

        private static Exception CreateUnknownOwnerIdException(unityappinfo source)
        {
            // An empty or null row name appears as <unknown> in the message, followed by the row
            // number in parentheses.
            var name = !String.IsNullOrEmpty(source.unityappname) ? source.unityappname : "<unknown>";
            var id = String.Format("{0} ({1})", name, source.unityappnum);
            var message = string.Format(
                CultureInfo.CurrentCulture,
                "Integration has an unknown Owner (user id '{0}' was given): {1}",
                source.usernum,
                id);

            return new InvalidOperationException(message);
        }

        [SuppressMessage("SonarQube", "S101", Scope = "member", Justification = "SQL-esque")]
        private static class IntegrationStatusesUtilities
        {
            public static Integration.Statuses ConvertToIntegrationStatus(Int64 target)
            {
                // Any code outside 1 to 3, including 0 and negatives, becomes Unknown. This is the
                // inverse of unityappinfoFactory's ConvertToDatabaseValue, so Unknown round-trips
                // through 0.
                switch (target)
                {
                    case 1: return Integration.Statuses.Disabled;
                    case 2: return Integration.Statuses.Activated;
                    case 3: return Integration.Statuses.Deactivated;
                    default: return Integration.Statuses.Unknown;
                }
            }
        }
    }
}
