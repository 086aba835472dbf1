/*
 * Names the HRESULT values the IFilter methods return; those methods use PreserveSig, so a result
 * comes back as one of these members instead of being thrown as an exception.
 */
namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// The HRESULTs the IFilter methods return (filterr.h).
    /// </summary>
    internal enum IFilterReturnCode : uint
    {
        /// <summary>
        /// Backed by uint because the failure codes set the top bit; members without it, such as
        /// the FILTER_S and FILTER_W codes, report success.
        /// </summary>
        S_OK = 0,
        E_ACCESSDENIED = 0x80070005,
        E_HANDLE = 0x80070006,
        E_INVALIDARG = 0x80070057,
        E_OUTOFMEMORY = 0x8007000E,
        E_NOTIMPL = 0x80004001,
        E_FAIL = 0x80004005,
        FILTER_E_PASSWORD = 0x8004170B,
        FILTER_E_UNKNOWNFORMAT = 0x8004170C,
        FILTER_E_NO_TEXT = 0x80041705,
        FILTER_E_NO_VALUES = 0x80041706,
        FILTER_E_END_OF_CHUNKS = 0x80041700,
        FILTER_E_NO_MORE_TEXT = 0x80041701,
        FILTER_E_NO_MORE_VALUES = 0x80041702,
        FILTER_E_ACCESS = 0x80041703,
        FILTER_W_MONIKER_CLIPPED = 0x00041704,
        FILTER_E_EMBEDDING_UNAVAILABLE = 0x80041707,
        FILTER_E_LINK_UNAVAILABLE = 0x80041708,
        FILTER_S_LAST_TEXT = 0x00041709,
        FILTER_S_LAST_VALUES = 0x0004170A
    }
}
