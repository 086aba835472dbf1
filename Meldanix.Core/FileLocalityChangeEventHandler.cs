/*
 * Callback raised when a file's locality changes, identifying the file by data source, disk group,
 * logical platter and file path.
 */
namespace Meldanix.Core
{
    public delegate void FileLocalityChangeEventHandler(string dataSourceName,
                                                        long diskgroupnum,
                                                        long logicalplatternum,
                                                        string filepath,
                                                        EventManager.FileLocalityChangeEventType eventType);
}
