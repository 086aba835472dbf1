/*
 * Per-thread scope that collects license fix-up callbacks. Creating an instance makes it Current
 * for the calling thread, and code running inside it registers checks with AddLicenseFixup.
 * Reconcile runs those checks against a session, and Dispose clears Current.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;

namespace Meldanix.Core.License
{
    public class ProvisionalLicenseContext : IDisposable
    {
        private static ThreadLocal<ProvisionalLicenseContext> threadLocalContext =
          new ThreadLocal<ProvisionalLicenseContext>();

        private List<Func<Session, bool>> fixupList = new List<Func<Session, bool>>();

        public ProvisionalLicenseContext()
        {
            // A second instance created on the same thread before the first is disposed throws, so
            // contexts cannot be nested.
            if (threadLocalContext.Value == null)
            {
                threadLocalContext.Value = this;
            }
            else
            {
                throw new InvalidLicensingException("ProvisionalAccessContext instances cannot be nested.");
            }
        }

        public static ProvisionalLicenseContext Current => threadLocalContext.Value;

        public void AddLicenseFixup(Func<Session, bool> fixup)
        {
            fixupList.Add(fixup);
        }

        public void Reconcile(Session session)
        {
            bool fixupDenied = false;
            // Every fixup runs even after one has denied, and any denial leads to a single
            // exception; an empty list passes.
            foreach (var i in fixupList)
            {
                if (!i(session))
                {
                    fixupDenied = true;
                }
            }

            if (fixupDenied)
            {
                throw new InvalidLicensingException("One or more provisional licenses were not allowed.");
            }
        }

        public void Dispose()
        {
            // Clears only the calling thread's slot, which then allows a new context on that
            // thread.
            threadLocalContext.Value = null;
        }
    }
}
