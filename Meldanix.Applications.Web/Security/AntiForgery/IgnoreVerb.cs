using System;

namespace Meldanix.Applications.Web.Security.AntiForgery
{
    /// <summary>
    /// These values define the HTTP verbs that the CSRF protection should ignore.
    /// This makes bit masking possible.
    /// </summary>
    [Flags]
    public enum IgnoreVerb
    {
        /// <summary>
        /// Used as a bit mask; NONE = 0, so HasFlag(NONE) is always true and is no test.
        /// </summary>
        NONE = 0x00,
        GET = 0x01,
        POST = 0x02,

        //None of this verbs require tokens for CSRF at the moment, but
        //SessionLess is a combination of GET and POST.  Please do not delete
        //this session-level combination verb since we rely on it for the logic
        //in OnBase's CSRF Protection.
        SessionLess = GET | POST
    }
}
