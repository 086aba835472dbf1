/*
 * Manages media event points. CreateEventPoint returns the new point's ID, and trim and event time
 * offsets can be updated apart from a full update.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaEventPointDataAccess
{
    MediaEventPointList GetEventPointList(long mediaID);

    MediaEventPoint GetEventPoint(long eventPointID);

    long CreateEventPoint(MediaEventPoint eventPoint);

    void UpdateEventPoint(MediaEventPoint eventPoint);

    void UpdateTrimTimeOffset(MediaEventPoint eventPoint);

    void UpdateEventTimeOffset(MediaEventPoint eventPoint);

    void RemoveEventPoint(MediaEventPoint eventPoint);
}
