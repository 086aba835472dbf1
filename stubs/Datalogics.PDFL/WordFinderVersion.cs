// Stand-in for Datalogics.PDFL.WordFinderVersion: word finder versions.
using System;

namespace Datalogics.PDFL
{
    public enum WordFinderVersion
    {
        Latest,
        PDFOnly,
    }
}
