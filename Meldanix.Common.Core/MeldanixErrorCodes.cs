namespace Meldanix.Common.Core
{
    /// <summary>
    /// Turns a core error code into the HRESULT that exceptions carry.
    /// </summary>
    public static class MeldanixErrorCodes
    {
        /// <summary>
        /// A failure HRESULT of the interface facility (0x8004xxxx) whose code is the error index.
        /// </summary>
        public static int GetHRESULT(MeldanixErrorCodeIndexes index)
        {
            return unchecked((int)0x80040000) | ((int)index & 0xFFFF);
        }
    }
}
