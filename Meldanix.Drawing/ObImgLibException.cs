/*
 * Turns a native ObImgLib error number into an exception whose message comes from a fixed table of
 * negative codes. The static constructor fills that table once, before any instance is built, and
 * derives OBIMGLIB_ERROR_MIN from its size. Each constructor call looks the number up through
 * getErrorMessage and passes the text to the base Exception. It also keeps the raw number, which
 * NativeObImgLibErrorNumber returns even when the table has no entry for it.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Drawing
{
    /// <summary>
    /// The exception that is thrown when obimglib returns an error.
    /// </summary>
    /// <remarks>
    /// ErrorCode: OBIMGLIB_ERROR
    /// </remarks>
    public class ObImgLibException : System.Exception
    {
        /**
        *  Contains error strings for corresponding error numbers.
        */
        static Dictionary<int, String> _errorDict;
        /// <summary>
        /// Runs once, before the first instance or static member is used, so getErrorMessage can
        /// always read a filled dictionary.
        /// </summary>
        static ObImgLibException()
        {
            // The keys run from -1 to -36, then -38 to -40, -42 and -44 to -48, then -50. Codes
            // -37, -41, -43 and -49 have no entry and fall through to the unknown-code message.
            _errorDict = new Dictionary<int, string>
            {
                [-1] = "Error code: (-1). Failed on memory allocation. Problem with a standard memory allocation.",

                [-2] = "Error code: (-2). Open call failed when trying to decompress an image.",

                [-3] = "Error code: (-3). File format bad, or unreadable.",

                [-4] = "Error code: (-4). String passed in is null or invalid.",

                [-5] = "Error code: (-5). Internal DLL problem. Call for Support.",

                [-6] = "Error code: (-6). Fail on saving when attempting to create a new file.",

                [-7] = "Error code: (-7). Image was not recognized as a format the library can decompress.",

                [-8] = "Error code: (-8). Getobject() call failed to return bitmap header for using DDB functions " +
                "or may be returned in formats that can contain vector information such as .WPG, .WMF and .PCT " +
                "if no bitmap information is found.",

                [-9] = "Error code: (-9). Error writing data to the disk. Standard file i/o write failed.",

                [-10] = "Error code: (-10). Tried to display with negative coordinates or out of range.",

                [-11] = "Error code: (-11). Used for multipage file format support when attempting to access a page which does not exist.",

                [-12] = "Error code: (-12). File format was truncated and tried to read past end of file. Standard read i/o function failed.",

                [-13] = "Error code: (-13). Application passed bad image handle. Not a valid ObImgLib image handle.",

                [-14] = "Error code: (-14). Image not found on clipboard.",

                [-15] = "Error code: (-15). TWAIN scanner driver not installed or not found (TWAIN.DLL).",

                [-16] = "Error code: (-16). Bad scanner driver or driver not configured properly.",

                [-17] = "Error code: (-17). TWAIN scanner driver not installed or not found (TWAIN.DLL).",

                [-18] = "Error code: (-18). Cancel out of low level save or low level decompress. " +
                "Usually not an error but termination of a function intentionally.",

                [-19] = "Error code: (-19). Date on an evaluation copy of the ObImgLib product has expired.",

                [-20] = "Error code: (-20). Version not allowed for design mode.",

                [-21] = "Error code: (-21). Tried to save an image to a format that does not support the image’s bits per pixel. " +
                "Or tried to perform an image processing function on an image whose bits per pixel is not allowed.",

                [-22] = "Error code: (-22). Some image processing operations does not work on palette images.",

                [-23] = "Error code: (-23). No LZW or GIF code in this version.",

                [-24] = "Error code: (-24). DLL not loaded for platinum Win 3.x version.",

                [-25] = "Error code: (-25). Format will not support on the fly decompression.",

                [-26] = "Error code: (-26). No transparency color information found.",

                [-27] = "Error code: (-27). Currently not supporting this compression format.",

                [-28] = "Error code: (-28). Returned when scanning has completed all pages in the document feeder.",

                [-29] = "Error code: (-29). No more pages ready in document feeder.",

                [-30] = "Error code: (-30). No delay time was found for the animated GIF.",

                [-31] = "Error code: (-31). Could not find the .TIF tag.",

                [-32] = "Error code: (-32). Not recognized as a TIFF tiled image.",

                [-33] = "Error code: (-33). You are using a version that does not support this function.",

                [-34] = "Error code: (-34). Autofeed fail in the TWAIN Scanner.",

                [-35] = "Error code: (-35). TWAIN driver cannot do fast transfer.",

                [-36] = "Error code: (-36). No PDF code in this version.",

                [-38] = "Error code: (-38). Internal error. It usually means that there was an ArrayIndexOutOfBoundsException " +
                "in the RasterMaster SDK for the JavaTM platform.",

                [-39] = "Error code: (-39). No vector plug-in found in this version.",

                [-40] = "Error code: (-40). No PCL plug-in found in this version.",

                [-42] = "Error code: (-42). Did not find attempted search string.",

                [-44] = "Error code: (-44). This PDF file was password protected.",

                [-45] = "Error code: (-45). The ObImgLib method was not found. Please check the spelling of the method name and ObImgLib version.",

                [-46] = "Error code: (-46). Access denied. Please check the security permissions.",

                [-47] = "Error code: (-47). Primary level license loaded is bad.",

                [-48] = "Error code: (-48). This file was password protected for Word or other formats.",

                [-50] = "Error code: (-50). You are using a version that does not support PDF packages.",
            };
            // The minimum is taken from the number of entries, not from the smallest key. The 46
            // entries give -46, while keys here reach -50. Adding or removing an entry shifts this
            // value.
            OBIMGLIB_ERROR_MIN = -_errorDict.Count;
        }

        /// <summary>
        /// Gets the native obimglib error number generated when this exception occured.
        /// </summary>
        public int NativeObImgLibErrorNumber { get { return _errorNo; } }
        /// <summary>
        /// Assigned only in the static constructor and visible across the assembly as the bound
        /// computed there.
        /// </summary>
        static readonly internal int OBIMGLIB_ERROR_MIN;

        /// <summary>
        /// Stored as given, whether or not the table knows the code.
        /// </summary>
        private int _errorNo;
        private const String _errorCode = "OBIMGLIB_ERROR";
        private const String unknownErrorCode = "Failed with unknown OBIMGLIB error code ";

        /// <summary>
        /// Initializes a new instance of the <see cref="ObImgLibException"/> class with the native error number.
        /// </summary>
        /// <param name="error">The native obimglib error number.</param>
        public ObImgLibException(int error)
            : base(getErrorMessage(error))
        {
            // The base message is already fixed by getErrorMessage before this body runs; only the
            // raw number is stored here.
            _errorNo = error;
        }

        private static String getErrorMessage(int errorCode)
        {
            // Any number without an entry, including a positive one, gets the generic prefix plus
            // the number. For example, -37 gives "Failed with unknown OBIMGLIB error code -37".
            if (!_errorDict.ContainsKey(errorCode))
                return unknownErrorCode + errorCode;

            return _errorDict[errorCode];
        }
    }
}
