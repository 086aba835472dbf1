using System.Threading;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// A named lock shared by the processes that open the same name: Down waits until the lock is
    /// free and takes it, Up gives it back, ForceUp frees it whoever holds it.
    /// </summary>
    internal sealed class Semaphore
    {
        private readonly System.Threading.Semaphore _semaphore;

        public Semaphore(string name)
        {
            _semaphore = new System.Threading.Semaphore(1, 1, name);
        }

        public void Down()
        {
            _semaphore.WaitOne();
        }

        public void Up()
        {
            _semaphore.Release();
        }

        /// <summary>Frees the lock; does nothing when it is already free.</summary>
        public void ForceUp()
        {
            try
            {
                _semaphore.Release();
            }
            catch (SemaphoreFullException)
            {
            }
        }
    }
}
