namespace Meldanix.Common.Core.Adapters
{
    public abstract class KeysetValueAdapterBase<T>
    {
    }
}
