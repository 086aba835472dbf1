/*
 * Holds FileType objects; FileType's static loaders fill, sort and return it.
 */
namespace Meldanix.Core
{
    public class FileTypeList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.FileType>
    {
        public FileTypeList()
        {
        }
    }
}
