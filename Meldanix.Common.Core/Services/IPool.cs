/*
 * Contract for a pool of T that acquires, releases and destroys pooled objects.
 */
namespace Meldanix.Common.Core.Services
{
    public interface IPool<T>
    {
        T Acquire();

        void Release(T pooledObject);

        void Destroy(T pooledObject);
    }
}
