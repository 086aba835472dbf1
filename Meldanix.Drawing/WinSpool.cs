/*
 * Declares Windows print-spooler and GDI entry points, plus the native struct layouts they
 * exchange, so callers can open a printer, read its settings and create a device context. The
 * structs are copied by the marshaller field by field in declaration order, so reordering fields
 * would misalign them against the native layout.
 */
using System;
using System.Runtime.InteropServices;
namespace Meldanix.Drawing
{
    /// <summary>Contains methods from Printer Spooler library winspool.drv</summary>
    public static class WinSpool
    {
        /// <summary>Enumeration of printer modes.</summary>
        [Flags]
        public enum fModes
        {
            /// <summary>
            /// Zero asks DocumentProperties for the size of the DEVMODE buffer instead of copying
            /// settings.
            /// </summary>
            DM_SIZEOF = 0,
            DM_UPDATE = 1,
            DM_COPY = 2,
            DM_PROMPT = 4,
            DM_MODIFY = 8,
            /// <summary>
            /// These names share the bits above, so DM_IN_BUFFER | DM_OUT_BUFFER is 8 | 2 = 10.
            /// </summary>
            DM_OUT_DEFAULT = DM_UPDATE, // 0x00000001
            DM_OUT_BUFFER = DM_COPY, // 0x00000002
            DM_IN_PROMPT = DM_PROMPT, // 0x00000004
            DM_IN_BUFFER = DM_MODIFY, // 0x00000008
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PRINTER_DEFAULTS
        {
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        /// <summary>
        /// The string fields are marshalled as ANSI pointers, which suits GetPrinter and
        /// OpenPrinter, as they are declared without a CharSet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class PRINTER_INFO_2
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pServerName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pPrinterName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pShareName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pPortName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDriverName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pLocation;
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pSepFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pPrintProcessor;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDatatype;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public int Attributes;
            public int Priority;
            public int DefaultPriority;
            public int StartTime;
            public int UntilTime;
            public int Status;
            public int cJobs;
            public int AveragePPM;
        }

        /// <summary>
        /// Both are the fixed character lengths of the name fields in DEVMODE.
        /// </summary>
        private const short CCDEVICENAME = 32; // 0x0020
        private const short CCFORMNAME = 32; // 0x0020
        private const int PRINTER_ACCESS_ADMINISTER = 4;
        private const int PRINTER_ACCESS_USE = 8;
        private const int STANDARD_RIGHTS_REQUIRED = 983040; // 0x000F0000
        /// <summary>
        /// Equals STANDARD_RIGHTS_REQUIRED | PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE, that
        /// is 0xF0000 | 4 | 8 = 0xF000C.
        /// </summary>
        private const int PRINTER_ALL_ACCESS = 983052; // 0x000F000C

        [DllImport("gdi32.dll", EntryPoint = "CreateDCW", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateDC(string lpDriverName, string lpDeviceName, string lpOutput, IntPtr lpInitData);

        /// <summary>
        /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error; fMode
        /// takes fModes values cast to int.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        /// <summary>
        /// Calling this with a zero-sized buffer reports the required size in dwNeeded, so callers
        /// allocate that much and call it again.
        /// </summary>
        [DllImport("winspool.drv")]
        public static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int dwBuf, ref int dwNeeded);

        /// <summary>
        /// A nonzero result means phPrinter holds an open printer handle.
        /// </summary>
        [DllImport("winspool.drv")]
        public static extern int OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);
    }
}
