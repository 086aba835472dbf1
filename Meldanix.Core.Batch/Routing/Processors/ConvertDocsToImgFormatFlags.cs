using System;

namespace Meldanix.Core.Batch.Routing.Processors
{
    /// <summary>
    /// Specifies on/off flags for the convert PDF document to image format
    /// </summary>
    [Flags]
    public enum ConvertDocsToImgFormatFlags
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// None
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Deletes the original PDF pages during conversion
        /// </summary>
        DeleteOriginalPages = 0x1,

        /// <summary>
        /// Prefer Nuance [AIC2.5] over Datalogics
        /// </summary>
        PreferNuance = 0x2
    }
}
