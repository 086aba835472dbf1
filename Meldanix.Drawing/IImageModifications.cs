/*
 * Groups one page's modifications with the stream to modify; the list has no setter but stays
 * mutable.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Drawing;

public interface IImageModifications
{
    long ImagePageNumber
    {
        get;
    }

    List<IImageModification> Modifications
    {
        get;
    }

    Stream StreamToBeModified
    {
        get;
        set;
    }
}
