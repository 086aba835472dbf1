/*
 * File log writer: the SetData overloads set a path with optional disk group, logical platter and
 * physical platter numbers, and Write formats a message with formatValues.
 */
namespace Meldanix.PlatterManagement
{
    public interface IFileLogWriter
    {
        void SetData(string path, bool bKeepDiskgroupInfo);
        void SetData(string path);
        void SetData(string path, long diskgroupnum, long logicalplatternum, long physicalplatternum);
        void SetData(string path, long diskgroupnum, long logicalplatternum);
        void SetData(string path, long diskgroupnum);
        void Write(string message, params object[] formatValues);
    }
}
