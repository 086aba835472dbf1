/*
 * Chooses which way coordinates are converted: database to viewer (0) or viewer to database (1).
 */
namespace Meldanix
{
    public enum ConvertDirection
    {
        FromDatabaseToViewerCoordinates,
        FromViewerToDatabaseCoordinates
    }
}
