/*
 * Reads reverse keyset lookup configurations, exclusions, columns and context exclusions. It also
 * reads or writes per-session info given as x and y positions with their lengths.
 */
namespace Meldanix.Core.Data {
    public interface IReverseKeysetLookupDataAccess {
        ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations();

        ReverseKeysetLookupExclusionList GetReverseKeysetLookupExclusions();

        ReverseKeysetLookupColumnList GetReverseKeysetLookupColumns();

        ReverseKeysetLookupContextExclusionList GetReverseKeysetLookupContextExclusions();

        ReverseKeysetLookupInfo GetReverseKeysetLookupInfo(Session session);

        void SetReverseKeysetLookupInfo(Session session, long xPos, long yPos, long xLen, long yLen);
    }
}
