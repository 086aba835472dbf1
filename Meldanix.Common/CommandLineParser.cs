using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Meldanix.Common
{
	/// <summary>
	/// Command line parser.
	/// </summary>
	public static class CommandLineParser
	{
		/// <summary>
		/// Converts a string containing command line arguments into an array of the arguments, assuming that the command line best follow windows-style standards.
		/// </summary>
		/// <param name="commandLine">A string containing command line arguments.</param>
		/// <param name="ignoreExecutableName">Indicates whether the executable name should be excluded from the array.</param>
		/// <returns></returns>
		public static string[] Parse(string commandLine, bool ignoreExecutableName = true)
		{
			//this is windows-style, but it's the best we can do
			if (string.IsNullOrEmpty(commandLine)) return new string[] { };

			// message from MQ8841, a problem in the C / C++ libraries causes us to special case command lines of "" prior
			// to invoking it - we used to get null pointer exceptions or win32 exceptions returned with that input
			int argc;
			// CommandLineToArgvW parses the first token with program-name rules that differ from
			// the other arguments. That token is the one ignoreExecutableName drops.
			var argv = NativeMethods.CommandLineToArgvW(commandLine, out argc);
			if (argv == IntPtr.Zero)
				throw new ArgumentException("Unable to split argument.", new Win32Exception());
			try
			{
				// Example: "app.exe -a b" gives argc 3. Ignoring the name yields ["-a","b"]
				// through index i-1; otherwise all three are returned.
				int offset = ignoreExecutableName ? 1 : 0;
				int newlength = ignoreExecutableName ? -1 : 0;
				var args = new string[ignoreExecutableName ? argc - 1 : argc];
				for (int i = offset; i < argc; i++)
				{
					// argv is a native array of pointers, with element i at byte offset i ×
					// IntPtr.Size.
					var p = Marshal.ReadIntPtr(argv, i * IntPtr.Size);
					var arg = Marshal.PtrToStringUni(p);
					args[i + newlength] = arg;
				}
				return args;
			}
			finally
			{
				// One LocalFree releases the pointer array and its strings together. They were
				// already copied into managed strings above.
				argv = NativeMethods.LocalFree(argv);
			}
		}

		/// <summary>
		/// Houses any native methods found and used in this class.
		/// </summary>
		private static class NativeMethods
		{
			/// <summary>
			/// Parses a Unicode command line string and returns an array of pointers to the command line arguments, along with a count of such arguments, in a way that is similar to the standard C run-time argv and argc values.
			/// </summary>
			/// <param name="lpCmdLine">The command line to be parsed.</param>
			/// <param name="pNumArgs">Pointer to an <see cref="Int32"/> value that receives the number of arguments placed in the returned array.</param>
			/// <returns>If the function succeeds, the return value is the address of an array of pointers to the command line arguments. Otherwise, it returns NULL.</returns>
			[DllImport("shell32", CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern IntPtr CommandLineToArgvW([In, MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);

			/// <summary>
			/// Frees the specified local memory object and invalidates its handle.
			/// </summary>
			/// <param name="hMem">A handle to the local memory object. This handle is returned by either the LocalAlloc or LocalReAlloc function. It is not safe to free memory allocated with GlobalAlloc.</param>
			/// <returns>If the function succeeds, the return value is NULL. If the function fails, the return value is equal to a handle to the local memory object.</returns>
			[DllImport("kernel32", CharSet = CharSet.Unicode)]
			public static extern IntPtr LocalFree([In] IntPtr hMem);
		}
	}
}
