// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System;

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// The SDK's entry object: licensing, the reader and the writer.
    /// </summary>
    public class BarcodeXpress : IDisposable
    {
        public BarcodeXpress()
        {
            Licensing = new Licensing();
            reader = new Reader();
            writer = new Writer(this);
        }

        public Licensing Licensing { get; }

        public Reader reader { get; }

        public Writer writer { get; }

        public bool Debug { get; set; }

        public ErrorLevelInfo DebugErrorLevel { get; set; }

        public string DebugLogFile { get; set; }

        public void Dispose()
        {
        }
    }
}
