/*
 * Inserts, updates and reads media publish states; a read can be narrowed by stream name.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaPublishStateDataAccess
{
    void InsertPublishState(MediaPublishState state);

    void UpdatePublishState(MediaPublishState state);

    MediaPublishState GetPublishState(string mediaIdentifier, string streamName);

    MediaPublishState GetPublishState(string mediaIdentifier);
}
