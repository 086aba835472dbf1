/*
 * Server cache keyed by CoreAbsCacheKey values. TryAddItem hands back any existing value through
 * its out parameter, and its generic overload takes a Func<T> factory instead of a ready value.
 * RemoveItem returns the removed object and passes shouldDispose, which defaults to true.
 */
using System;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsServerCache
   {
      bool AddItem(CoreAbsCacheKey key, object value);

      bool TryAddItem(
         CoreAbsCacheKey key,
         object value,
         out object existingValue);

      bool TryAddItem<T>(
         CoreAbsCacheKey key,
         Func<T> value,
         out T existingValue);

      bool TryGetItem<T>(
         CoreAbsCacheKey key,
         out T value);

      object RemoveItem(CoreAbsCacheKey key, bool shouldDispose = true);
   }
}
