namespace Meldanix.Common.Core.Adapters
{
    public abstract class UserInfoAdapterBase<T>
    {
    }
}
