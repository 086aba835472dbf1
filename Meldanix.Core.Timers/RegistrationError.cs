/*
 * Pairs a registration's settings with the exception that made it unusable, so Server can list
 * failed data sources alongside working ones.
 */
using System;

namespace Meldanix.Core.Timers
{
    public class RegistrationError
    {
        private RegistrationInfo	info;
        private Exception			exception;

        public RegistrationError(RegistrationInfo info, Exception exception)
        {
            this.info = info;
            this.exception = exception;
        }

        public RegistrationInfo Info
        {
            get { return info; }
        }

        public Exception Exception
        {
            get { return exception; }
        }
    }
}
