/*
 * Turns a stored KeySetValue into a KeysetValueSkeleton bound to the current disconnected session.
 * It looks up the keyword type by id in that session's data source, then loads the value as a
 * normalized string.
 */
using Meldanix.Common.Core;
using Meldanix.Disconnected.Core;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core
{
    internal static class SkeletonExtensions
    {
        public static KeysetValueSkeleton ToSkeleton( this KeySetValue ksv )
        {
            var skeleton = new KeysetValueSkeleton( DisconnectedSession.Current,
                Meldanix.Common.Core.Keywords.KeywordType.FromID( DisconnectedSession.Current.DataSourceName, ksv.KeywordTypeID ) );
            skeleton.TrySetNormalizedString( ksv.Value );
            return skeleton;
        }
    }
}
