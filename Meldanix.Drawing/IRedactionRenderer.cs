/*
 * Applies lists of per-page image modifications and reports the outcome as a bool;
 * ProcessRedactions's last two flags default to false.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Drawing;

public interface IRedactionRenderer : IDisposable
{
    ImageFileType SaveFormat { get; set; }
    string SaveFormatExtension { get; set; }
    string TempDirectory { get; set; }
    bool OwnTempFileDisposal { get; set; }
    bool ProcessRedactions(List<IImageModifications> modifications, bool useColor, bool convertRedactionToBitonal = false, bool fromUnity = false);

}
