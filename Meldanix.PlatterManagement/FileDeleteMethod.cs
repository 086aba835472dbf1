/*
 * Names file delete methods as long values; several names share a value, so FILE_DELETE_NATIVE
 * equals FileDelete_None and FILE_DELETE_OVERWRITE equals FileDelete_Secure.
 */
namespace Meldanix.PlatterManagement
{
    public enum FileDeleteMethod : long
    {
        FileDelete_None = 0,
        FileDelete_Delete = 1,
        FileDelete_Secure = 2,
        FILE_DELETE_NATIVE = 0,
        FILE_DELETE_OVERWRITE = 2,
        FileDelete_DeleteOnly = FileDelete_Delete,
        FileDelete_OverwriteAndDelete = FileDelete_Secure
    };
}
