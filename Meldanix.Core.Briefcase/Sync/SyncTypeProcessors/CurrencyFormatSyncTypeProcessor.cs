/*
 * Feeds currency formats into the sync and marks them as cacheable. A query Id of -1 returns every
 * format from the session's currency format provider, and any other Id returns the single format
 * with that ID. Each format is copied field by field into a disconnected currency format. No
 * dependencies are declared, so LoadDependencies emits only the format itself.
 */
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// Fetches Currency Formats
    /// </summary>
    internal sealed class CurrencyFormatSyncTypeProcessor : AbstractSyncTypeProcessor<Meldanix.Common.Core.CurrencyFormat, Meldanix.Disconnected.Core.CurrencyFormat>
    {
        public CurrencyFormatSyncTypeProcessor()
            : base(WrappedObjectType.CurrencyFormat)
        {
        }

        public override bool ShouldBeCached => true;

        protected override IEnumerable<Meldanix.Common.Core.CurrencyFormat> InnerExecuteQuery(SyncQuery query)
        {
            long currId = query.Id;

            // -1 stands for all formats. For example, Id 7 fetches only format 7.
            if (currId == -1)
            {
                Meldanix.Common.Core.CurrencyFormatList currencyFormatList = (Meldanix.Common.Core.CurrencyFormatList)this.Session.CurrencyFormatProvider.GetCurrencyFormatsFromDataSource();

                foreach (Meldanix.Common.Core.CurrencyFormat cfmt in currencyFormatList)
                {
                    yield return cfmt;
                }
            }
            else
            {
                // If the provider returns null, that null is still yielded, and LoadDependencies
                // then yields nothing for it.
                yield return (Meldanix.Common.Core.CurrencyFormat)this.Session.CurrencyFormatProvider.GetCurrencyFormatByID(currId);
            }

            yield break;
        }

        protected override Meldanix.Disconnected.Core.CurrencyFormat InnerBuildDisconnectedObject(SyncQuery query, Meldanix.Common.Core.CurrencyFormat item)
        {
            // LocalID takes the connected CurrencyFormatId. The remaining fields are copied across
            // one to one.
            return new Meldanix.Disconnected.Core.CurrencyFormat()
            {
                LocalID = item.CurrencyFormatId,
                CurrencyName = item.CurrencyName,
                DecimalSymbol = item.DecimalSymbol,
                GroupingSymbol = item.GroupingSymbol,
                CurrencySymbol = item.CurrencySymbol,
                CurrencyMask = item.CurrencyMask,
                GroupingDigits = item.GroupingDigits,
                DecimalPlaces = item.DecimalPlaces,
                IsoCurrencyName = item.IsoCurrencyName
            };
        }
    }
}
