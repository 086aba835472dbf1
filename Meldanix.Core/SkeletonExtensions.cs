/*
 * Converts a KeysetValue into a session-bound KeysetValueSkeleton, carrying over its keyword type
 * and normalized string.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.API;

namespace Meldanix.Core
{
    public static class SkeletonExtensions
    {
        public static KeysetValueSkeleton ToSkeleton(this KeysetValue ksv, ICommonSession session)
        {
            KeysetValueSkeleton skeleton = new KeysetValueSkeleton(session,ksv.KeywordType);
            skeleton.TrySetNormalizedString(ksv.GetNormalizedString());
            return skeleton;
        }
    }
}
