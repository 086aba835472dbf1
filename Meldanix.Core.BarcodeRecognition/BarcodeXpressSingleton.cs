/*
 * Hands out one licensed BarcodeXpress engine at a time across the whole process. A static
 * one-slot semaphore makes each constructor wait until the previous instance has been disposed.
 * Dispose disposes the engine and frees the slot, so an instance that is never disposed keeps
 * every later constructor waiting.
 */
using System;
using System.Security;
using System.Threading;
using Accusoft.BarcodeXpressSdk;

namespace Meldanix.Core.BarcodeRecognition
{
    public class BarcodeXpressSingleton : IDisposable
    {
        /// <summary>
        /// The initializer can read _numInstances even though it is declared later, because a const
        /// is fixed at compile time.
        /// </summary>
        private static SemaphoreSlim _sem = new SemaphoreSlim(_numInstances);
        private const int _numInstances = 1;
        private BarcodeXpress _barcodeXpress;

        public BarcodeXpress BarcodeXpress { get { return _barcodeXpress; } private set { _barcodeXpress = value; } }

        public BarcodeXpressSingleton()
        {
            BarcodeXpress = Acquire();
        }

        private BarcodeXpress Acquire()
        {
            // Waits with no timeout and no cancellation.
            _sem.Wait();

            var xpress = new BarcodeXpress();
            xpress.Licensing.SetSolutionName(AccusoftLicense.SolutionName);
            xpress.Licensing.SetSolutionKey(
              AccusoftLicense.SolutionKey1,
              AccusoftLicense.SolutionKey2,
              AccusoftLicense.SolutionKey3,
              AccusoftLicense.SolutionKey4);
            xpress.Licensing.SetOEMLicenseKey(AccusoftLicense.BarcodeXpress13.LicenseKey);

            return xpress;
        }

        private void Release()
        {
            if (_barcodeXpress != null)
            {
                _barcodeXpress.Dispose();
                _barcodeXpress = null;
            }
            _sem.Release();
        }

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat Dispose calls no-ops, so the semaphore is released only once
            // per instance.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Release();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
