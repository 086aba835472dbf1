using System;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// Fixed identifiers of the WorkView solution components.
    /// </summary>
    public static class GuidConstants
    {
        /// <summary>
        /// The template identifier a screen or view gets when its template is missing or
        /// unreadable: never a real template's, and not the empty Guid a default screen has.
        /// </summary>
        public static readonly Guid DefaultErrorGuid = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");
    }
}
