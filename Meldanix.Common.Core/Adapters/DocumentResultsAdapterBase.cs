namespace Meldanix.Common.Core.Adapters
{
    public abstract class DocumentResultsAdapterBase<T>
    {
    }
}
