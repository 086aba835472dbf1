namespace Meldanix.Common.Core.Services
{
    public interface IPool<T>
    {
    }
}
