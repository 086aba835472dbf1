// Stand-in for Datalogics.PDFL.Library: the library's lifetime object.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    /// <summary>
    /// Empty here; the real Library initializes and terminates PDFL.
    /// </summary>
    public class Library : IDisposable
    {
        public Library() { }
        public Library(IList<string> fontFolders, string colorProfilePath, string unicodePath, LibraryFlags flags) { }
        public bool AllowOpeningXFA { get; set; }
        public bool AllowRelaxedSyntax { get; set; }
        public static void EnableLicensedBehavior(string key) { }
        public void Dispose() { }
    }
}
