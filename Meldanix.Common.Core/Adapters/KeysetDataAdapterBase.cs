namespace Meldanix.Common.Core.Adapters
{
    public abstract class KeysetDataAdapterBase<T>
    {
    }
}
