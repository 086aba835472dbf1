namespace Meldanix.Common.Core.Adapters
{
    public abstract class NoteTypeAdapterBase<T>
    {
    }
}
