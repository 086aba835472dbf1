namespace Meldanix.PlatterManagement
{
    public enum FileDeleteMethod : long
    {
        FileDelete_None = 0,
        FileDelete_Delete = 1,
        FileDelete_Secure = 2
    };
}
