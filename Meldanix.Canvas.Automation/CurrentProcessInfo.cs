using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Reads the owner of a running process, so PresentationServices can tell the current user's
    /// processes from other users'.
    /// </summary>
    internal static class CurrentProcessInfo
    {
        private const uint TOKEN_QUERY = 0x0008;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Gives the SID string of the user that owns the process. Returns false, with an empty
        /// string, when the process or its token cannot be opened.
        /// </summary>
        public static bool ExGetProcessInfoByPID(int processID, out string userSid)
        {
            userSid = string.Empty;
            IntPtr token = IntPtr.Zero;
            try
            {
                using (Process process = Process.GetProcessById(processID))
                {
                    if (!OpenProcessToken(process.Handle, TOKEN_QUERY, out token))
                    {
                        return false;
                    }
                    using (WindowsIdentity identity = new WindowsIdentity(token))
                    {
                        userSid = identity.User.Value;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (token != IntPtr.Zero)
                {
                    CloseHandle(token);
                }
            }
        }
    }
}
