/*
 * Pairs one modification's properties with its markup stream; both are settable.
 */
using System.IO;

namespace Meldanix.Drawing;

public interface IImageModification
{
    ImageModificationProperties Properties
    {
        get;
        set;
    }

    Stream MarkupStream
    {
        get;
        set;
    }
}
