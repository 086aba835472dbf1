using System;

namespace Meldanix.Common.Core.OnBaseStudio
{
    /// <summary>
    /// Helpers shared by the studio and the server code it talks to.
    /// </summary>
    public static class StudioCommonUtils
    {
        /// <summary>
        /// Packs a version into one 32-bit number that orders as the version does: one byte each
        /// for major, minor, build and revision, major highest. A part the version leaves out counts
        /// as 0, and a part above 255 is cut to its low byte. Configuration rows store this number
        /// as the version that last saved them.
        /// </summary>
        public static int CreateStudioVersionAsPackedInt32(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            return (Part(version.Major) << 24)
                | (Part(version.Minor) << 16)
                | (Part(version.Build) << 8)
                | Part(version.Revision);
        }

        private static int Part(int value)
        {
            return value < 0 ? 0 : value & 0xFF;
        }
    }
}
