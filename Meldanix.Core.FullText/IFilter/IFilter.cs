using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// The Windows IFilter COM interface (filter.h): reads the text and property chunks of a
    /// document that an installed filter handler has loaded.
    /// </summary>
    [ComImport]
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IFilter
    {
        [PreserveSig]
        IFilterReturnCode Init(IFILTER_INIT grfFlags, int cAttributes, IntPtr aAttributes, out IFILTER_FLAGS pdwFlags);

        [PreserveSig]
        IFilterReturnCode GetChunk(out STAT_CHUNK pStat);

        [PreserveSig]
        IFilterReturnCode GetText(ref uint pcwcBuffer, [Out, MarshalAs(UnmanagedType.LPArray)] char[] awcBuffer);

        [PreserveSig]
        IFilterReturnCode GetValue(ref IntPtr propVal);

        [PreserveSig]
        IFilterReturnCode BindRegion(ref FILTERREGION origPos, ref Guid riid, ref IntPtr ppunk);
    }
}
