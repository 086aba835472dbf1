/*
 * Declares a COM interface so managed code can call an existing native component through interop.
 * Each method carries a dispatch ID and returns an int. Strings cross the boundary as BSTRs, and
 * results come back through out or ref parameters. Most methods take an integer handle, named for
 * a session, query or archival, so callers pass values they already hold into later calls.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OBAPILib
{
    /// <summary>
    /// ComImport with this Guid binds the declaration to the component's existing interface ID.
    /// TypeIdentifier makes it an embedded type, treated as equivalent to any other declaration
    /// carrying the same Guid.
    /// </summary>
    [ComImport]
    [Guid("3DB59172-8C1F-11D1-9A79-00A0C9565D70")]
    [TypeIdentifier]
    public interface IOBAPI
    {
        /// <summary>
        /// Each DispId must match the number the component uses for that member, and the numbers
        /// need not be contiguous. InternalCall means the method has no managed body, so the
        /// runtime forwards the call to the COM object.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzConnect([MarshalAs(UnmanagedType.BStr), In] string MachineName, [MarshalAs(UnmanagedType.BStr), In] string UserName, [MarshalAs(UnmanagedType.BStr), In] string Password, [In] int Options);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzDisconnect([In] int SessionHandle);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzInitQueryByDocumentType([In] int SessionHandle, [MarshalAs(UnmanagedType.BStr), In] string DocumentType, [MarshalAs(UnmanagedType.BStr), In] string ToDate, [MarshalAs(UnmanagedType.BStr), In] string FromDate);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzSetQueryKeyword([In] int QueryHandle, [MarshalAs(UnmanagedType.BStr), In] string KeywordType, [MarshalAs(UnmanagedType.BStr), In] string Keyword, [In] int Operator);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzExecuteQuery([In] int QueryHandle, [In] int Options);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        int mzGetDocumentInfo([In] int QueryHandle, [In] int Position, [MarshalAs(UnmanagedType.BStr), Out] out string DocumentName, [MarshalAs(UnmanagedType.BStr), Out] out string DocumentType, [MarshalAs(UnmanagedType.BStr), Out] out string DocumentDate);

        /// <summary>
        /// FilePath is returned as a BSTR, while PageData is a plain int output with no marshalling
        /// attribute.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzGetDocumentPage([In] int QueryHandle, [In] int DocumentHandle, [In] int RevisionNumber, [MarshalAs(UnmanagedType.BStr), In] string FileFormatName, [In] int Position, [In] int Location, [In] int OutputFormat, [MarshalAs(UnmanagedType.BStr), Out] out string FilePath, out int PageData);

        /// <summary>
        /// KeywordType is passed by ref, so the caller's string is sent in and may be replaced by
        /// the component's value when the call returns.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzGetDocumentKeyword([In] int QueryHandle, [In] int DocumentNumber, [In] int Position, [MarshalAs(UnmanagedType.BStr), In, Out] ref string KeywordType, [MarshalAs(UnmanagedType.BStr), Out] out string Keyword);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzEndQuery([In] int QueryHandle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        int mzSetArchivalKeyword([In] int ArchivalHandle, [MarshalAs(UnmanagedType.BStr), In] string KeywordType, [MarshalAs(UnmanagedType.BStr), In] string Keyword);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        int mzExecuteArchival([In] int ArchivalHandle, [In] int Options);

        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzEndArchival([In] int ArchivalHandle);

        /// <summary>
        /// FileFormatName and RevisionNumber come back as outputs here, while mzGetDocumentPage
        /// takes parameters with the same names as inputs.
        /// </summary>
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzGetDocumentDetails([In] int QueryHandle, [In] int DocumentHandle, [In] int Position, [MarshalAs(UnmanagedType.BStr), Out] out string FileFormatName, out int RevisionNumber, [MarshalAs(UnmanagedType.BStr), Out] out string Comment);

        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzInitQueryByDocumentID([In] int SessionHandle, [MarshalAs(UnmanagedType.BStr), In] string DocumentID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        int mzGetDocFormattedKeyword([In] int QueryHandle, [In] int DocumentNumber, [MarshalAs(UnmanagedType.BStr), In] string KeywordType, [In] int DataType, [MarshalAs(UnmanagedType.BStr), Out] out string Keyword);

        /// <summary>
        /// The error code goes in as an int, and its text comes back through the out string.
        /// </summary>
        [DispId(79)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int mzTranslateError([In] int ErrorCode, [MarshalAs(UnmanagedType.BStr), Out] out string ErrorString);

        /// <summary>
        /// ClearKeywords is declared as an int rather than a bool, so callers pass a numeric value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(123)]
        int mzUpdateArchivalByDocumentID([In] int SessionHandle, [MarshalAs(UnmanagedType.BStr), In] string DocumentID, [MarshalAs(UnmanagedType.BStr), In] string DocumentTypeName, [MarshalAs(UnmanagedType.BStr), In] string DocumentDate, [In] int ClearKeywords);
    }
}
