// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// The licence the application identifies itself with; the stand-in only keeps it.
    /// </summary>
    public class Licensing
    {
        public string SolutionName { get; private set; }

        public long[] SolutionKey { get; private set; }

        public string OEMLicenseKey { get; private set; }

        public void SetSolutionName(string solutionName)
        {
            SolutionName = solutionName;
        }

        public void SetSolutionKey(long key1, long key2, long key3, long key4)
        {
            SolutionKey = new[] { key1, key2, key3, key4 };
        }

        public void SetOEMLicenseKey(string licenseKey)
        {
            OEMLicenseKey = licenseKey;
        }
    }
}
