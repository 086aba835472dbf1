/*
 * Supplies several page handlers nested in DocumentDataProvider: HTML form helpers, an AFP handler
 * that drives the native OBCoreAFP library through P/Invoke, a CAD handler that produces PDF
 * output, and a default TIFF handler. Each public AFP operation first reads the data source's
 * system settings and pushes them into the native library. It then opens the first rendition
 * page's stream, wraps it in a marshal package built by PMStreamCallbacks and makes one native
 * call. A nonzero return code is turned into an ApplicationException through the library's
 * error-string lookup. The CAD handler copies the parent file and any composite children into a
 * temporary folder and converts them with Teigha, or passes a PDF through unchanged. When the user
 * has chosen gray scale for a PDF, it first converts the PDF's colours with Datalogics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Datalogics.PDFL;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.HTML;
using Meldanix.Core.PDF.Datalogics;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.PlatterManagement.StreamCallbacks;
using Meldanix.PlatterManagement;
using Meldanix.Core.Teigha;
using Meldanix.Core.Text;
using Meldanix.Logging;
using Meldanix.PDF;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Path = System.IO.Path;

#pragma warning disable CS8019 // Unnecessary using directive.
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0612 // Type or member is obsolete
#pragma warning disable CS8605 // Unboxing a possibly null value.

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private partial class HTMLFormPageHandler : PageHandler
        {
            /// <summary>
            /// Returns true only for the five image content types listed (BMP, fax, JPEG, PNG and
            /// TIFF), so any other requested type, including HTML or PDF, yields false.
            /// </summary>
            private static bool isImageContentTypeRequested(IGetPageProperties props)
            {
                if (props.GeneralProperties.ContentType == ContentType.BmpImage ||
                    props.GeneralProperties.ContentType == ContentType.FaxImage ||
                    props.GeneralProperties.ContentType == ContentType.JpegImage ||
                    props.GeneralProperties.ContentType == ContentType.PngImage ||
                    props.GeneralProperties.ContentType == ContentType.TiffImage) return true;

                return false;
            }

            /// <summary>
            /// HTML form pages are always reported as a single rendered page with native format
            /// disallowed. This holds only when the caller asked for rendering information; other
            /// query flags leave the properties untouched.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering))
                {
                    properties.RenderingInfo.PageCount = 1;
                    properties.RenderingInfo.AllowNativeFormat = false;
                }
            }

            /// <summary>
            /// The search runs over rendered output: GetPage produces the page first, and its
            /// PageData stream is then handed to HTMLTextSearchResults together with the search
            /// string.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                return new HTMLTextSearchResults(GetPage(properties.GetPageProperties).PageData.Stream, properties.SearchString);
            }

            /// <summary>
            /// Builds the HTML conversion options from the rendition's print settings, the page's
            /// MHT flag and the CSS media option chosen by the caller.
            /// </summary>
            private ConversionProperties getConversionPropertiesHTML(IGetPageProperties properties)
            {
                ConversionProperties conversionProperties = new ConversionProperties();

                PrintSettings htmlPrintSettings = _renditionContext.GetPrintSettings();
                conversionProperties.PrintSettings = htmlPrintSettings;
                // When the four margins add up to zero, the print settings are dropped entirely
                // and null is passed on. For example, margins of 0, 0, 0 and 0 give a sum of 0, so
                // no print settings reach the converter; margins of 10, 10, 0 and 0 keep them.
                if (conversionProperties.PrintSettings.TopMargin + conversionProperties.PrintSettings.BottomMargin +
                    conversionProperties.PrintSettings.LeftMargin + conversionProperties.PrintSettings.RightMargin == 0)
                {
                    conversionProperties.PrintSettings = null;
                }
                conversionProperties.IsMHT = _page.IsMHT;
                conversionProperties.HtmlCssMediaOptions = properties.HtmlProperties.HtmlCssMediaOption;
                return conversionProperties;
            }

            /// <summary>
            /// Class of html page parameters.
            /// </summary>
            private class HTMLPageParameters
            {
                /// <summary>
                /// Page properties.
                /// </summary>
                public IGetPageProperties GetPageProperties;

                /// <summary>
                /// WindowsIdentity.
                /// </summary>
                public WindowsIdentity WindowsIdentity;

                /// <summary>
                /// Html Conversion results.
                /// </summary>
                public PageHandlerResults Results;
            }
        }

        /// <summary>
        /// Renders AFP documents through OBCoreAFP.dll. The native entry points carry no handle, so
        /// rendering options live in the native library rather than in this handler. That is why
        /// each operation sets all four options again right before its own native call. Pages are
        /// always taken from the first DocumentPage of the rendition, whose PageCount covers the
        /// whole AFP file.
        /// </summary>
        private class AFPPageHandler : PageHandler
        {
            /// <summary>
            /// The handler renders pages as TIFF images.
            /// </summary>
            public AFPPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage)
            {
            }

            /// <summary>
            /// DLL minimum version supported.
            /// </summary>
            internal enum DllMinVersionSupported
            {
                /// <summary>
                /// Major version.
                /// </summary>
                eMajor = 18,

                /// <summary>
                /// Minor version.
                /// </summary>
                eMinor = 1,

                /// <summary>
                /// Increment version.
                /// </summary>
                eIncrement = 0,

                /// <summary>
                /// Build number.
                /// </summary>
                eBuild = 81,

                /// <summary>
                /// Sub-build number.
                /// </summary>
                eSubBuild = 1
            };

            /// <summary>
            /// Native return codes share the 0xA00000xx range. ThrowAFPError passes any of them to
            /// GetAFPErrorString to get the message text.
            /// </summary>
            public const uint E_AFP_OBIMGLIBFAILEDINIT = 0xA0000001;
            public const uint E_AFP_INVALIDFILEPATHPARAM = 0xA0000002;
            public const uint E_AFP_FAILEDINITCOREDOC = 0xA0000003;
            public const uint E_AFP_FAILEDCOLORPAGECHECK = 0xA0000004;
            public const uint E_AFP_FAILEDCREATEBITMAP = 0xA0000005;
            public const uint E_AFP_FAILEDSETDC = 0xA0000006;
            public const uint E_AFP_FAILEDTOLOADFONTDATA = 0xA0000007;
            public const uint E_AFP_FAILEDDISPLAYPAGEN = 0xA0000008;
            public const uint E_AFP_FAILEDGETXREFCOMPONENTS = 0xA0000009;
            public const uint E_AFP_FAILEDGETXREFSTRING = 0xA000000A;
            /// <summary>
            /// The end-of-file code is the one return code that getRenderedPage does not turn into
            /// an exception; it yields empty page results instead.
            /// </summary>
            public const uint E_AFP_ENDOFFILE = 0xA000000B;

            public const Int32 MAX_PATH = 260;
            /// <summary>
            /// Capacity of the StringBuilder buffers that the native CrossReference and
            /// GetAFPErrorString calls write into.
            /// </summary>
            public const Int32 MAX_BUFFER = 256;

            #region NativeDLLCalls

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Sets the ignore null characters flag. Must be called prior to RenderPage or CrossReference.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "SetIgnoreNullCharacters",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 SetIgnoreNullCharacters(bool _bIgnoreNullChars);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Sets the device length for rendering the document. Must be called prior to RenderPage or CrossReference.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "SetDeviceContextRenderResolution",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 SetDeviceContextRenderResolution(Int32 _lRenderResolution);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Sets the use of OBImgLib for MMR images on page segments flag.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "SetUseObImgLibForPageSegMMRImages",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 SetUseObImgLibForPageSegMMRImages(bool _bUseObImgLib);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Sets the custom font mapping enum.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "SetCustomFontMapping",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 SetCustomFontMapping(Int32 _lFontMapping);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Renders an AFP page to the specified output file.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "RenderPage",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 RenderPage(string _szOutputFilename,
                PageHandlerMarshalPackage _marshalPackage);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Perform a text search on the data stream. The search hits are returned as an array of hit structures.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "TextSearch",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 TextSearch(string searchString,
                PageHandlerMarshalPackage _marshalPackage, out Int32 numHits, out IntPtr searchHits);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Used to get a list of cross references from AFP documents.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "CrossReference",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 CrossReference(PageHandlerMarshalPackage _marshalPackage, StringBuilder szOutString);

            /// <summary>
            /// C++ WRAPPER METHOD
            /// Get a human-readable error string from the Meldanix AFP library error code.
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "GetAFPErrorString",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 GetAFPErrorString(Int32 errorCode, StringBuilder errorString);

            /// <summary>
            /// Get the version of the DLL (from the resource file).
            /// </summary>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "GetDLLVersion",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern unsafe void GetDLLVersion(Int32* pMajor, Int32* pMinor, Int32* pIncr, Int32* build, Int32* subBuild);

            /// <summary>
            /// Load Image Library.
            /// </summary>
            /// <param name="_szObImgLibPath">Path to the Meldanix Image Library.</param>
            /// <param name="bForceInit">Force a re-initialization of the library.</param>
            [DllImport("OBCoreAFP.dll",
            EntryPoint = "LoadObImgLib",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
            internal static extern Int32 LoadObImgLib(string _szObImgLibPath, bool bForceInit);

            #endregion

            /// <summary>
            /// Mirrors one native search-hit record. Sequential layout makes the five ints marshal
            /// in declaration order, so the field order and types must match the native structure
            /// exactly. TextSearch steps through the native array using the size of this layout.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class AFPSearchHit
            {
                public int xpos;
                public int ypos;
                public int width;
                public int height;
                public int page;
            }

            /// <summary>Enumeration SearchParameters for search options.</summary>
            [Flags()]
            private enum SearchParameters
            {
                /// <summary>Use wildcards.</summary>
                UseWildcards = 0x00000004,
                /// <summary>Case sensitive search.</summary>
                CaseSensitive = 0x00000020,
                /// <summary>Number search.</summary>
                NumberSearch = 0x00000040,
                /// <summary>Includes dollar.</summary>
                Dollar = 0x00000080,
                /// <summary>Form Number.</summary>
                FormNumber = 0x00000400
            }

            /// <summary>
            /// Chooses between handing back the raw AFP bytes and rendering a TIFF page.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                PageHandlerResults results = null;

                // The raw path is taken only when the requested content type has the numeric value
                // zero and the session's security allows overriding native-format restrictions.
                // Every other request is rendered.
                if ((long)properties.GeneralProperties.ContentType == 0 && _sessionContext.Session.Security.IsNativeFormatSecurityOveridden())
                {
                    results = GetRawPageData(properties);
                }
                else
                {
                    results = getRenderedPage(properties);
                }

                return results;
            }

            /// <summary>
            /// Renders one AFP page to a temporary TIFF file and returns a read stream over it. The
            /// native options must be set before RenderPage, and the image library must be loaded
            /// before the stream is opened and rendered. Settings that are not configured fall back
            /// to false, 600, false and 0.
            /// </summary>
            PageHandlerResults getRenderedPage(IGetPageProperties properties)
            {
                // The native renderer writes to this path. On success the returned stream reopens
                // the same file.
                string osTempFileToUse = TempFileStorage.GetFullTempFileName(ExtensionString.tiff);
                // Get the settings applicable.
                SystemSettingsList settings = SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName);

                //set ignore null characters flag (required for non-native viewing)
                SetIgnoreNullCharacters(settings.GetSetting(SystemSetting.AFPIgnoreNull, false));

                //set render resolution (required for non-native viewing)
                SetDeviceContextRenderResolution((int)settings.GetSetting(SystemSetting.AFPDCRenderRes, 600));

                //set OBImgLib (Meldanix Image Library) usage for reading MMR images (required for non-native viewing)
                SetUseObImgLibForPageSegMMRImages(settings.GetSetting(SystemSetting.AFPUseObImgLibForMMR, false));

                //set custom font mapping value (required for non-native viewing)
                SetCustomFontMapping((int)settings.GetSetting(SystemSetting.AFPCustomFontMapping, 0));

                // AFP content is stored as one DocumentPage; the page to render is chosen inside
                // the marshal package from the caller's properties, not by this index.
                DocumentPage page = _renditionContext.Rendition.Pages[0];
                // call init routine:
                string obImgLibPath = Meldanix.Drawing.OBIMGLIBNative.LibraryName;
                // A return of -1 means the image library could not be initialised. Passing false
                // does not force a re-initialisation, so an already loaded library is reused.
                if (LoadObImgLib(obImgLibPath, false) == -1)
                {
                    ThrowAFPError(E_AFP_OBIMGLIBFAILEDINIT);
                }
                // The stream is read through callbacks during RenderPage and is disposed as soon
                // as the native call returns. A null stream is reported through the
                // invalid-file-path code.
                using (Stream stream = base.getFullFileStreamNoTemp(page))
                {
                    if (stream == null)
                        ThrowAFPError(E_AFP_INVALIDFILEPATHPARAM);


                    // PMStreamCallbacks lets the native code read the managed stream. The marshal
                    // package bundles those callbacks with the page and the requested page
                    // properties.
                    PMStreamCallbacks callbacks = new PMStreamCallbacks(stream);
                    PageHandlerMarshalPackage marshalPackage;
                    marshalPackage = callbacks.CreateMarshalPackageForPageHandler(page, properties);

                    UInt32 retCode = 0;
                    retCode = RenderPage(osTempFileToUse, marshalPackage); // get one page as a TIFF

                    if (retCode != 0)
                    {// failed
                        // Reaching the end of the file, for example by asking for page 6 of a
                        // 5-page file, returns empty results instead of raising an error.
                        if (retCode == E_AFP_ENDOFFILE) {
                            return new PageHandlerResults();
                        }
                        // Any partly written TIFF is removed before the exception is raised, so a
                        // failed render leaves no temporary file behind.
                        if (File.Exists(osTempFileToUse))
                            File.Delete(osTempFileToUse);

                        ThrowAFPError(retCode);
                    }
                }

                // FileOptions.DeleteOnClose hands ownership of the temporary TIFF to the caller:
                // the file is deleted when the returned stream is disposed. PageNumber must have a
                // value here, because Nullable.Value throws otherwise.
                return new PageHandlerResults(new PageData(new FileStream(osTempFileToUse, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose), ExtensionString.tiff)
                {
                    GeneralProperties =
                    {
                        PageNumber = properties.GeneralProperties.PageNumber.Value,
                        ContentType = "image/tiff"

                    }
                });
            }

            /// <summary>
            /// Asks the native library for cross-reference text on the requested page. Non-empty
            /// text drives a text cross-reference; empty text falls back to a cross-reference by
            /// target document type.
            /// </summary>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties)
            {
                // The buffer starts empty. It stays empty when the native call is skipped or
                // writes nothing, which selects the fallback branch below.
                StringBuilder buffer = new StringBuilder(MAX_BUFFER);

                // Get the settings applicable.
                SystemSettingsList settings = SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName);

                //set ignore null characters flag (required for non-native viewing)
                SetIgnoreNullCharacters(settings.GetSetting(SystemSetting.AFPIgnoreNull, false));

                //set render resolution (required for non-native viewing)
                SetDeviceContextRenderResolution((int)settings.GetSetting(SystemSetting.AFPDCRenderRes, 600));

                //set OBImgLib (Meldanix Image Library) usage for reading MMR images (required for non-native viewing)
                SetUseObImgLibForPageSegMMRImages(settings.GetSetting(SystemSetting.AFPUseObImgLibForMMR, false));

                //set custom font mapping value (required for non-native viewing)
                SetCustomFontMapping((int)settings.GetSetting(SystemSetting.AFPCustomFontMapping, 0));

                // A page number of -1 or below skips native processing, so the result always comes
                // from the targeted document type lookup.
                if (properties.PageNumber > -1)
                {
                    using (Stream stream = getFullFileStreamNoTemp(_renditionContext.Rendition.Pages[0]))
                    {
                        if (stream == null)
                            ThrowAFPError(E_AFP_INVALIDFILEPATHPARAM);

                        PMStreamCallbacks streamCallbacks = new PMStreamCallbacks(stream);
                        PageHandlerMarshalPackage marshalPackageForPageHandler;
                        marshalPackageForPageHandler = streamCallbacks.CreateMarshalPackageForPageHandler(_renditionContext.Rendition.Pages[0], properties);

                        UInt32 retCode = 0;
                        retCode = CrossReference(marshalPackageForPageHandler, buffer);
                        if (retCode != 0)
                        {
                            ThrowAFPError(retCode);
                        }
                    }
                }
                // Native text is matched against the current document with a final argument of 0.
                // Otherwise the caller's TargetDocumentTypeID chooses the targets.
                if (!string.IsNullOrEmpty(buffer.ToString()))
                {
                    return Meldanix.Core.CrossReference.ExecuteTextCrossReference(_renditionContext.Rendition.Document, buffer.ToString(), 0);
                }
                else
                {
                    return Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(_renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
                }

            }

            /// <summary>
            /// Answers rendering queries with native format allowed and the page count held on the
            /// single stored DocumentPage. Display queries report that text search is available;
            /// other flags set nothing.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {

                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering))
                {
                    properties.RenderingInfo.AllowNativeFormat = true;

                    DocumentPage page = _renditionContext.Rendition.Pages[0];
                    properties.RenderingInfo.PageCount = page.PageCount;
                }

                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Display))
                {
                    properties.DisplayInfo.TextSearch = true;
                }
            }

            /// <summary>
            /// Runs the native search over the whole AFP stream and copies the native hit array
            /// into managed TextSearchItems. The native array must be read and freed before the
            /// list is built. The native options are set first, as for rendering.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {

                IntPtr pSearchHits;

                UInt32 retCode = 0;

                Int32 numHits;

                // Get the settings applicable.
                SystemSettingsList settings = SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName);

                //set ignore null characters flag (required for non-native viewing)
                SetIgnoreNullCharacters(settings.GetSetting(SystemSetting.AFPIgnoreNull, false));

                //set render resolution (required for non-native viewing)
                SetDeviceContextRenderResolution((int)settings.GetSetting(SystemSetting.AFPDCRenderRes, 600));

                //set OBImgLib (Meldanix Image Library) usage for reading MMR images (required for non-native viewing)
                SetUseObImgLibForPageSegMMRImages(settings.GetSetting(SystemSetting.AFPUseObImgLibForMMR, false));

                //set custom font mapping value (required for non-native viewing)
                SetCustomFontMapping((int)settings.GetSetting(SystemSetting.AFPCustomFontMapping, 0));

                AFPSearchHit[] aHitStructs;
                IntPtr ptrCur;

                using (Stream stream = getFullFileStreamNoTemp(_renditionContext.Rendition.Pages[0]))
                {
                    if (stream == null)
                        ThrowAFPError(E_AFP_INVALIDFILEPATHPARAM);

                    // Only the case-sensitivity option is passed to the native search; the other
                    // SearchParameters flags are never set here.
                    int searchParameters = SetSearchParameters(properties);
                    PMStreamCallbacks callbacks = new PMStreamCallbacks(stream);
                    PageHandlerMarshalPackage marshalPackage;
                    // Unlike the render and cross-reference paths, this package is built from
                    // explicit numeric arguments plus the search flags rather than from a
                    // properties object.
                    marshalPackage = callbacks.CreateMarshalPackageForPageHandler(_renditionContext.Rendition.Pages[0], 0, 0, searchParameters);

                    retCode = TextSearch(properties.SearchString, marshalPackage, out numHits, out pSearchHits);
                    if (retCode != 0)
                    {
                        ThrowAFPError(retCode);
                    }
                }

                // numHits and pSearchHits are definitely assigned here because the out parameters
                // are written by the native call, and any nonzero return has already thrown.
                aHitStructs = new AFPSearchHit[numHits];

                ptrCur = pSearchHits;

                // Each hit is copied out of the native block in turn, and the whole block is then
                // released with FreeCoTaskMem. The native side must therefore allocate it with the
                // COM task allocator. With zero hits both loops do nothing, and freeing
                // IntPtr.Zero does nothing.
                for (int i = 0; i < numHits; ++i)
                {
                    aHitStructs[i] = new AFPSearchHit();
                    Marshal.PtrToStructure(ptrCur, aHitStructs[i]);

                    Marshal.DestroyStructure(ptrCur, typeof(AFPSearchHit));

                    // The pointer moves forward by the marshalled size of one hit, five 4-byte
                    // ints or 20 bytes. Hit 0 is read at the base address, hit 1 at base + 20, and
                    // hit 3 at base + 60.
                    ptrCur = (IntPtr)(ptrCur.ToInt64() + Marshal.SizeOf(aHitStructs[i]));
                }

                // Frees memory allocated by X_TextSearch.
                Marshal.FreeCoTaskMem(pSearchHits);

                // Each hit keeps its page number, position and size. The three other numeric
                // arguments are always 0, and the search string is repeated on every item.
                List<TextSearchItem> hits = new List<TextSearchItem>();
                for (int i = 0; i < numHits; ++i)
                {
                    hits.Add(new TextSearchItem(aHitStructs[i].page, 0, 0, 0, properties.SearchString, 
                        aHitStructs[i].xpos, aHitStructs[i].ypos, new Size(aHitStructs[i].width, aHitStructs[i].height)));
                }

                return new AFPTextSearchResults(hits);
            }

            /// <summary>Set the parameters to invoke the native AFP search.</summary> 
            private int SetSearchParameters(TextSearchProperties properties)
            {

                // Builds the native flag word; for a case-sensitive search it becomes 0x20,
                // otherwise it stays 0.
                int headerSearch = 0;

                if (properties.CaseSensitive)
                    headerSearch = headerSearch | (int)SearchParameters.CaseSensitive;

                return headerSearch;
            }

            /// <summary>Throw AFP error.</summary> 
            private void ThrowAFPError(UInt32 errorCode)
            {
                // Always throws. The message comes from the native library when GetAFPErrorString
                // returns 0. A failed lookup throws a different message that contains only the
                // numeric code.
                StringBuilder buffer = new StringBuilder(MAX_BUFFER);

                if (GetAFPErrorString((Int32)errorCode, buffer) != 0)
                    throw new ApplicationException("Failed to obtain AFP error string for error #(" + errorCode + ")");

                throw new ApplicationException("AFPPageHandler error #(" + errorCode + "): '" + buffer.ToString() + "'");
            }

            /// <summary>Check version.</summary> 
            private void CheckVersion(int major, int minor, int incr, int build, int subBuild)
            {
                // Compares the five version parts in order against 18.1.0.81.1, the same values
                // held in DllMinVersionSupported. The first part that differs decides the outcome.
                // For example, 18.1.0.80.9 fails because build 80 is below 81, while 18.2.0.0.0
                // passes because minor 2 exceeds 1, whatever the later parts are.
                bool bError = false;

                if (18 > major)
                    bError = true;
                else if (18 == major)
                {
                    if (1 > minor)
                        bError = true;
                    else if (1 == minor)
                    {
                        if (0 > incr)
                            bError = true;
                        else if (0 == incr)
                        {
                            if (81 > build)
                                bError = true;
                            else if (81 == build)
                                if (1 > subBuild)
                                    bError = true;
                        }
                    }
                }

                // Before throwing, the mismatch is also logged to the error viewer, showing the
                // found version against the minimum, so the failure is recorded even if the caller
                // swallows the exception.
                if (bError)
                {
                    string msg = string.Format("OBCoreAFP.dll version mis-match {0}.{1}.{2}.{3}.{4} < {5}.{6}.{7}.{8}.{9}", major, minor, incr, build, subBuild, (int)DllMinVersionSupported.eMajor, (int)DllMinVersionSupported.eMinor, (int)DllMinVersionSupported.eIncrement, (int)DllMinVersionSupported.eBuild, (int)DllMinVersionSupported.eSubBuild);
                    ErrorViewerWriter.Write(-1, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new ApplicationException(msg);
                }
            }

            /// <summary>
            /// Calculates how many bytes must be read for a native export of the page, including the
            /// data that follows the page's stored size up to the end of the page.
            /// Returns 0 when the stored size already holds all pages.
            /// </summary>
            /// <param name="docStream">The AFP document stream.</param>
            /// <param name="page">The document page to export.</param>
            /// <returns>The number of bytes to read, or 0.</returns>
            public static int CalculateBytesToReadForNativeExport(Stream docStream, DocumentPage page)
            {
                // Returns a byte count of 0 unless the stored page range holds fewer page-start
                // fields than page.PageCount. In that case the count covers the stored size plus
                // everything up to and including the next closing field.
                int bytesToRead = 0;
                int beginPageCount = 0;
                int bytesScanned = 0;
                byte[] fieldHeader = new byte[6];
                // The caller's stream position is saved and restored at the end, so the stream is
                // left where it was whatever the result.
                long startPosition = docStream.Position;

                // The first pass scans exactly page.Size bytes from page.Offset, counting fields
                // whose identifier bytes 3 to 5 are D3 A8 AF into beginPageCount.
                docStream.Seek(page.Offset, SeekOrigin.Begin);
                while (bytesScanned < page.Size)
                {
                    int readCount = docStream.Read(fieldHeader, 0, 6);
                    if (readCount == 0)
                        break;

                    if (readCount > 0)
                    {
                        bytesScanned += readCount;
                        // A record is read as a structured field only when it starts with 0x5A.
                        // Any other 6-byte read is counted but skipped without a seek.
                        if (fieldHeader[0] == 0x5A)
                        {
                            int fieldLength = ReadFieldLength(fieldHeader);
                            if (fieldHeader[3] == 0xD3 && fieldHeader[4] == 0xA8 && fieldHeader[5] == 0xAF)
                                beginPageCount++;

                            // The big-endian length counts from byte 1, so a whole field is length
                            // + 1 bytes. After the 6 header bytes, length - 5 remain. For a length
                            // of 16, 6 bytes are read and 11 skipped, 17 in all.
                            int remaining = fieldLength - 5;
                            docStream.Seek(remaining, SeekOrigin.Current);
                            bytesScanned += remaining;
                        }
                    }
                }

                // When enough page starts were found inside the stored range, bytesToRead stays 0
                // and the stream is simply restored.
                if (beginPageCount < page.PageCount)
                {
                    // The second pass starts right after the stored range. It counts bytes until
                    // it meets a field with identifier bytes D3 A9 AF, or until the stream ends,
                    // which leaves the result at 0.
                    docStream.Seek(page.Offset + page.Size, SeekOrigin.Begin);
                    bytesScanned = 0;
                    bool searching = true;
                    while (searching)
                    {
                        int readCount = docStream.Read(fieldHeader, 0, 6);
                        if (readCount == 0)
                        {
                            searching = false;
                        }
                        else if (readCount > 0)
                        {
                            bytesScanned += readCount;
                            if (fieldHeader[0] == 0x5A)
                            {
                                int fieldLength = ReadFieldLength(fieldHeader);
                                if (fieldHeader[3] == 0xD3 && fieldHeader[4] == 0xA9 && fieldHeader[5] == 0xAF)
                                {
                                    // The matching field is counted in full without seeking past
                                    // it. For example, with page.Size 1000, 40 bytes of earlier
                                    // fields, the 6 header bytes and a length of 16 (11 more
                                    // bytes), the result is 1000 + 57 = 1057.
                                    bytesScanned += fieldLength - 5;
                                    bytesToRead = (int)page.Size + bytesScanned;
                                    break;
                                }

                                int remaining = fieldLength - 5;
                                docStream.Seek(remaining, SeekOrigin.Current);
                                bytesScanned += remaining;
                            }
                        }
                    }
                }

                docStream.Seek(startPosition, SeekOrigin.Begin);
                return bytesToRead;
            }

            /// <summary>Reads the big-endian structured field length from a field header.</summary>
            private static int ReadFieldLength(byte[] fieldHeader)
            {
                // Bytes 1 and 2 are swapped on little-endian machines so that BitConverter reads
                // them in big-endian order. The bytes 0x00 and 0x10 yield 16.
                byte[] lengthBytes = new byte[] { fieldHeader[1], fieldHeader[2] };
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(lengthBytes);

                return BitConverter.ToInt16(lengthBytes, 0);
            }

            /// <summary>AFPTextSearchResults implements ITextSearchResults.</summary> 
            internal class AFPTextSearchResults : ITextSearchResults, IEnumerator<ITextSearchItem>
            {
                /// <summary>Hits.</summary> 
                private List<TextSearchItem> _hits;
                /// <summary>Current index.</summary> 
                private int _currentIndex;

                /// <summary>Constructor for AFPTextSearchResults.</summary>
				/// <param name="hits">The list of TextSearchItems</param>
				internal AFPTextSearchResults(List<TextSearchItem> hits)
                {
                    // The cursor starts before the first hit, so the first GetNextHit or MoveNext
                    // lands on index 0.
                    _hits = hits;
                    _currentIndex = -1;
                }
                /// <summary>Gets next hit.</summary>
                public ITextSearchItem GetNextHit()
                {
                    // At the last hit the cursor does not move and null is returned. With three
                    // hits, repeated calls return hits 0, 1 and 2, then null on every further
                    // call.
                    if (_currentIndex + 1 == _hits.Count)
                    {
                        return null;
                    }

                    _currentIndex++;
                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }

                /// <summary>Gets previous hit.</summary>
                public ITextSearchItem GetPreviousHit()
                {
                    // Returns null without moving when the cursor is at 0 or -1. From index 2,
                    // calls return hits 1 and 0, then null.
                    if (_currentIndex - 1 < 0)
                    {
                        return null;
                    }

                    _currentIndex--;
                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }
                /// <summary>Gets enumerator.</summary>
                public IEnumerator<ITextSearchItem> GetEnumerator()
                {
                    // The results object is its own enumerator, so foreach, MoveNext, GetNextHit
                    // and GetPreviousHit all move one shared cursor, and Reset sets it back to -1.
                    return this;
                }

                /// <summary>Gets enumerator.</summary>
                IEnumerator IEnumerable.GetEnumerator()
                {
                    throw new Exception("The method or operation is not implemented.");
                }

                /// <summary>Gets the current search item.</summary>
                ITextSearchItem IEnumerator<ITextSearchItem>.Current => _hits[_currentIndex];

                /// <summary>Disposes this instance.</summary>
                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }
                /// <summary>Disposes this instance.</summary>
                protected virtual void Dispose(bool isDisposing)
                {
                }

                /// <summary>Moves next this instance.</summary>
                bool IEnumerator.MoveNext()
                {
                    // Advances only while another hit exists; the cursor never goes past the last
                    // index.
                    if (_currentIndex + 1 < _hits.Count)
                    {
                        _currentIndex++;
                        return true;
                    }
                    return false;
                }
                /// <summary>Resets this instance.</summary>
                void IEnumerator.Reset()
                {
                    _currentIndex = -1;
                }

                /// <summary>Gets the current indexed hit.</summary>
                object IEnumerator.Current
                {
                    get
                    {
                        throw new Exception("The method or operation is not implemented.");
                    }
                }
                /// <summary>Report document id.</summary>
                public long? ReportDocumentID
                {
                    get
                    {
                        return null;
                    }
                }


            }
        }

        /// <summary>
        /// Produces PDF output for a CAD document. The parent file and any composite child files
        /// are first copied into a fresh temporary folder, and the folder is then converted with
        /// Teigha. Documents already stored as PDF are passed through, with an optional gray-scale
        /// colour conversion.
        /// </summary>
        private class CADDocumentPageHandler : PageHandler
        {
            /// <summary>
            /// This temporary storage object is used to create temporary files and folders.
            /// </summary>
            private static TempFileStorage _tempStorage = new TempFileStorage();
            /// <summary>
            /// Set anew by each GetPage call; the temporary folder is disposed at the end of that
            /// call, and the temporary file holds the Teigha export.
            /// </summary>
            private TempFileStorage.TempFolder _tempDirectory;
            private TempFileStorage.TempFile _tempFile;

            /// <summary>
            /// Constructor for the CADDocumentPageHandler class.
            /// </summary>
            /// <param name="sessionContext">The ISessionContext of the Session</param>
            /// <param name="renditionContext">The IRenditionContext of the Rendition</param>
            public CADDocumentPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext) : base(sessionContext, renditionContext, default(ContentType)) { } 


            /// <summary>
            /// Query the document page-handler for properties.
            /// </summary>
            /// <param name="properties">
            ///     Info to be returned to the caller.
            ///     The flags property within will specify what information is to be filled in.
            /// </param>
            /// <param name="queryParameters"></param>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                // Reports the stored page count only when it is greater than 1. For one page or
                // none the rendering page count is left as the caller set it.
                DocumentPage page = _renditionContext.Rendition.Pages[0];
                if (page.PageCount > 1)
                {
                    properties.RenderingInfo.PageCount = page.PageCount;
                }
            }

            /// <summary>
            /// Renders the CAD Document to PDF.
            /// </summary>
            /// <param name="properties"></param>
            /// <returns></returns>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                // The temporary PDF path and folder are created before the page is checked. The
                // guard throws when the request carries no DocumentPage.
                _tempFile = _tempStorage.CreateNewTempFile("pdf", true);
                _tempDirectory = _tempStorage.CreateNewTempFolder();
                Guard.VerifyArgumentNotNull(properties.GeneralProperties.DocumentPage, "Page not found for conversion to pdf.");
                IDocumentPageContext page = new DocumentPageContext(properties.GeneralProperties.DocumentPage);

                string exportPDFfileName = null;
                var isPdfDocument = false;
                // The extension comparison ignores case, so both ".PDF" and ".pdf" take the
                // pass-through branch.
                if (ExtensionString.pdf.Equals(page.GetExtensionForDocumentPage(), StringComparison.OrdinalIgnoreCase))
                {
                    isPdfDocument = true;
                    // The page count is read from the PDF only once and is stored only when it is
                    // positive; a count of 0 leaves PageCountCalculated false, so the next request
                    // tries again.
                    if (!page.PageCountCalculated)
                    {
                        using (Stream stream = page.GetStreamForDocumentPage(_sessionContext, out var _))
                        {
                            long pageCount = PDFUtility.GetPageCount(stream);
                            if (pageCount > 0)
                            {
                                page.PageCount = pageCount;
                                page.PageCountCalculated = true;
                            }
                        }
                    }
                }
                else
                {
                    Url pageUrl = Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(properties.GeneralProperties.DocumentPage);
                    // The parent file gets a fresh GUID name inside the temporary folder, so it
                    // cannot clash with child file names taken from the composite structure.
                    var parentDocumentFileName = Guid.NewGuid().ToString();
                    exportPDFfileName = _tempFile.FilePath;
                    StreamDocument(pageUrl, parentDocumentFileName);
                    try
                    {
                        // The children are written next to the parent so that the converter can
                        // find them in the same folder. An ArgumentException from the composite
                        // lookup is logged as a warning and the parent is converted alone. Any
                        // other exception, including the IOException from StreamDocument, leaves
                        // GetPage.
                        CompositeDocument composite = CompositeDocument.FromID(_sessionContext.Session, page.Document.ID);
                        GetCompoundStructure(composite);
                    }
                    catch (ArgumentException)
                    {
                        WarningLogWriter.Write("Document {0} is not a CAD Services Document, it will be converted without children", page.Document.ID);
                    }
                    using (TeighaPDFExport tpdfe = new TeighaPDFExport())
                    {
                        // The background colour option is parsed as base-16 text, so "FFFFFF"
                        // becomes 16777215. The option must include a "Background Color" property;
                        // otherwise FirstOrDefault yields null and reading PropertyValue throws.
                        uint color = Convert.ToUInt32(Meldanix.Core.Canvas.UserOption.GetOption(_sessionContext.Session, Meldanix.Core.Canvas.UserOption.Options.PRVRenderBkgColor.ToString()).Properties.FirstOrDefault(option => option.PropertyName == "Background Color").PropertyValue, 16);
                        // The converter reads the parent file by its path in the temporary folder,
                        // writes the PDF to the temporary file, and returns the page count that is
                        // then stored on the page.
                        page.PageCount = tpdfe.ConvertToPdf(GetTempDirectory(parentDocumentFileName), exportPDFfileName, page.Document.ID, UseGrayScale(), color);
                        page.PageCountCalculated = true;
                    }
                }
                // Runs for both branches, after the page count has been set, so a newly found
                // count can be saved.
                UpdateDocumentPageInformation(page);
                try
                {
                    Stream newStream = null;
                    // Only the stream-building steps are inside the try block. An exception there
                    // is logged and GetPage returns null instead of throwing.
                    if (isPdfDocument)
                    {
                        Stream stream = page.GetStreamForDocumentPage(_sessionContext, out var _);
                        // Gray-scale output is produced by a Datalogics colour conversion of the
                        // whole document, saved to a new temporary file, while the PDFLibrary
                        // instance is held open.
                        if (UseGrayScale())
                        {
                            var tempTiffFileName = TempFileStorage.GetFullTempFileName("pdf");
                            using (IDisposable pdfLibrary = PDFLibrary.GetPDFLibrary())
                            {
                                var pdfDoc = new PDFDocument(stream);
                                var colorConvertAction = new ColorConvertActions()
                                {
                                    MustMatchAnyAttrs = (ColorConvertObjAttrs)225,
                                    MustMatchAnyCSAttrs = (ColorConvertCSpaceType)8191,
                                    IntentToMatch = (RenderIntent)4,
                                    Action = (ColorConvertActionType)1,
                                    ConvertProfile = (ColorProfile)12,
                                    EmbedColorProfile = false
                                };
                                var param = new ColorConvertParams(new List<ColorConvertActions> { colorConvertAction });

                                pdfDoc.PerformColorConversion(param);
                                pdfDoc.Document.Save(SaveFlags.Full, tempTiffFileName);
                            }
                            // The converted file is opened without DeleteOnClose, so closing the
                            // returned stream leaves it on disk.
                            newStream = new FileStream(tempTiffFileName, FileMode.Open, FileAccess.ReadWrite);
                        }
                        else
                        {
                            // Without gray scale, the stored document stream is returned as it is,
                            // and the caller owns it.
                            newStream = stream;
                        }
                    }
                    else
                    {
                        // The Teigha export is opened with DeleteOnClose, so the exported PDF is
                        // removed when the caller disposes the returned stream.
                        newStream = new FileStream(exportPDFfileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
                    }
                    return new PageHandlerResults(new PageData(newStream, ExtensionString.pdf)
                    {
                        GeneralProperties =
                        {
                            ContentType = "application/pdf"
                        }
                    });
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e, (string)null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
                finally
                {
                    // Disposing the folder ends the life of the parent and child copies. It runs
                    // whether a result was returned or an exception was logged; the returned
                    // streams do not point into this folder.
                    _tempDirectory.Dispose();
                }
                return null;
            }
            /// <summary>
            ///     Determine if gray scale is to be used during rendering.
            /// </summary>
            /// <returns>True if gray scale is to be used</returns>
            private bool UseGrayScale()
            {
                // Gray scale is chosen only when the "Line Color" property is exactly "GrayScale",
                // compared with case. The option must contain that property, since FirstOrDefault
                // followed by PropertyValue throws when it is missing.
                string LineColor = Meldanix.Core.Canvas.UserOption.GetOption(_sessionContext.Session, Meldanix.Core.Canvas.UserOption.Options.PRVRenderLineColor.ToString()).Properties.FirstOrDefault(option => option.PropertyName == "Line Color").PropertyValue;

                bool bUseGrayScale = false;
                if (LineColor == "GrayScale")
                {
                    bUseGrayScale = true;
                }

                return bUseGrayScale;
            }

            private void UpdateDocumentPageInformation(IDocumentPageContext pageContext)
            {
                // Only core document pages are saved, and only the page-count and image-type
                // columns are written. Other page contexts keep their new values in memory only.
                if (pageContext.IsCoreDocumentPage)
                {
                    List<string> columnsToUpdate = new List<string>();

                    columnsToUpdate.Add(itemdatapage.Columns.NUMBERPAGES);
                    columnsToUpdate.Add(itemdatapage.Columns.IMAGETYPE);

                    pageContext.SaveDocumentPage(_sessionContext, columnsToUpdate.ToArray());
                }
            }

            /// <summary>
            /// Retrieve Temporary by the Folder or File name.
            /// </summary>
            /// <param name="fileName">The name of the file to retrieve</param>
            /// <returns>A fully qualifed path and file name string.</returns>
            private string GetTempDirectory(string fileName)
            {
                // The name is joined with a backslash. Without a temporary folder the result is an
                // empty string, which IsInsideTempDirectory rejects.
                return (_tempDirectory != null ? _tempDirectory.FilePath + "\\" + fileName : String.Empty);
            }

            /// <summary>
            /// Determines whether a path resolves to a location inside the temporary folder.
            /// </summary>
            /// <param name="path">The path to check</param>
            /// <returns>True if the path lies inside the temporary folder.</returns>
            private bool IsInsideTempDirectory(string path)
            {
                if (_tempDirectory == null || string.IsNullOrEmpty(path))
                {
                    return false;
                }
                // Both paths are made absolute, and the base path always ends in a separator, so a
                // sibling folder with the same prefix fails. With a base of C:\t\ab, C:\t\ab\x.dwg
                // passes but C:\t\abc\x.dwg does not; ..\ segments are resolved before the check.
                string basePath = Path.GetFullPath(_tempDirectory.FilePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Recursivly walk the CompositeDocument tree and convert each CompositeDocument's Document to a file.
            /// </summary>
            /// <param name="parent">The parent CompositeDocument</param>
            private void GetCompoundStructure(CompositeDocument parent)
            {
                // Walks the tree depth first: each child's file is written before its own children
                // are visited, down to the leaves.
                foreach (CompositeDocument child in parent.Children)
                {
                    StreamChildDocument(child);
                    GetCompoundStructure(child);
                }
            }

            /// <summary>
            /// Stream a child Document to a file.
            /// </summary>
            /// <param name="child">One child CompositeDocument of a Parent CompositeDocument</param>
            private void StreamChildDocument(CompositeDocument child)
            {
                // Each child is taken from the first page of the default rendition of its latest
                // revision. The copy is written under the child's FileName, so names that share a
                // folder overwrite each other.
                DocumentPage page = DocumentPage.GetDocumentPageForRendition(_sessionContext.Session, child.Document.DefaultRenditionOfLatestRevision, 0);
                Guard.VerifyArgumentNotNull(page, "Child Page not found for conversion to pdf.");
                Url pageUrl = Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(page);
                StreamDocument(pageUrl, child.FileName);
            }

            /// <summary>
            /// Create a Url from the destination and write out the filename.
            /// </summary>
            /// <param name="url">The parent FileUrl</param>
            /// <param name="fileName">The childFileUrl</param>
            private void StreamDocument(Url url, string fileName)
            {
                // A name that resolves outside the temporary folder, such as one starting with
                // ..\, throws an IOException before any file is created.
                string filePath = GetTempDirectory(fileName);
                if (!IsInsideTempDirectory(filePath))
                {
                    throw new IOException(string.Format("The file name '{0}' does not resolve to a location inside the temporary folder.", fileName));
                }
                using (var docStream = url.GetFileStream())
                {
                    using (var file = File.Create(filePath))
                    {
                        // The source stream is rewound before copying, so it must support seeking.
                        // File.Create replaces any existing file of the same name.
                        docStream.Seek(0, SeekOrigin.Begin);
                        docStream.CopyTo(file);
                    }
                }
            }
        }


        private partial class DefaultPageHandler : PageHandler
        {
            /// <summary>
            /// Unless overridden elsewhere, this handler reports TIFF as its content type through
            /// the base constructor.
            /// </summary>
            public DefaultPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage) { }

        }
    }
}
