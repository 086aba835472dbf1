namespace Meldanix.Common.Core.Adapters
{
    public abstract class DocumentAdapterBase<T>
    {
    }
}
