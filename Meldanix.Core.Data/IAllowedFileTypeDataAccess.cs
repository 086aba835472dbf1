/*
 * Reads the list of allowed file types in one call.
 */
namespace Meldanix.Core.Data
{
    public interface IAllowedFileTypeDataAccess
    {
        AllowedFileTypeList GetAllowedFileTypes();
    }
}
