using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Meldanix.FullText;

/// <summary>
/// Stores and retrieves coordinate data.
/// </summary>
public interface ICoordinateStore
{
    /// <summary>
    /// Stores the coordinate data using the identifier given.
    /// </summary>
    /// <param name="coordinateStream">Stream of coordinate data</param>
    /// <param name="identifier">Identifier of the coordinate data</param>
    /// <param name="index">Index the coordinate data belongs to</param>
    void StoreCoordinates(Stream coordinateStream, ContentIndexIdentifier identifier, Models.Index index);

    /// <summary>
    /// Retrieves the coordinate data.
    /// </summary>
    /// <param name="identifier">Identifier of the coordinate data</param>
    /// <returns>The coordinate data</returns>
    Stream RetrieveCoordinates(ContentIndexIdentifier identifier, string indexLocation);

    /// <summary>
    /// Moves the coordinate file associated with the identifier to the requested index location directory.
    /// </summary>
    /// <param name="identifier">Identifier of the coordinate data</param>
    /// <param name="currentIndex">Current index of the file</param>
    /// <param name="targetIndex">Target index of the file</param>
    void MoveCoordinateFile(ContentIndexIdentifier identifier, Models.Index currentIndex, Models.Index targetIndex);

    /// <summary>
    /// Deletes the file associated with the identifier.
    /// </summary>
    /// <param name="identifier">Identifier of the coordinate data</param>
    bool DeleteCoordinateFile(ContentIndexIdentifier identifier, string indexLocation);
}
