namespace Meldanix.Core.Wopi
{
    public static class WopiExtensions
    {
        /// <summary>
        /// The extension of the WOPI validator's test file, without its dot.
        /// </summary>
        public const string WopiTest = "wopitest";
    }
}
