/*
 * A typed list of read-post rows, with no members of its own.
 */
namespace Meldanix.Core.Collaboration.Data {

    internal class ReadPostList
        : Meldanix.Data.Legacy.DataObjectList<ReadPost> {
    }

}
