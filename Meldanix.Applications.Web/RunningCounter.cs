using System;
using System.Web;
using System.Web.SessionState;

namespace Meldanix.Applications.Web
{
    public static class RunningCounter
    {
        /// <summary>
        /// Returns 1, 2, 3… per session and name. There is no lock, so concurrent requests on a
        /// session without exclusive session state could get the same value.
        /// </summary>
        public static long GetNextValue(HttpSessionState session, String counterName)
        {
            // create or bump counter in session
            // get from session (always begin with 1, 2, ..)
            if (session[counterName] == null)
                session[counterName] = 1;

            // Convert.ToInt64 accepts the int seed as well as the stored long.
            long lNextValue = Convert.ToInt64(session[counterName]);

            // but allow for overlapping gets by pre-incrementing
            session[counterName] = lNextValue + 1;

            // return old value
            return lNextValue;
        }
    }
}
