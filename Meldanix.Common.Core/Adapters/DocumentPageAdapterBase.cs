namespace Meldanix.Common.Core.Adapters
{
    public abstract class DocumentPageAdapterBase<T>
    {
    }
}
