namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Text;
	using Meldanix.Localization;
	using Microsoft.Win32.SafeHandles;

	/// <summary>Static class for accessing collection of installed ODBC system data source names</summary>
	public static class AllLocalSystemODBCDataSources
	{
		#region Private Data

		/// <summary>Used for thread synchronization</summary>
		private static object _lock = new object();

		/// <summary>Current culture for string comparisons</summary>
		private static readonly System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentCulture != null ? System.Globalization.CultureInfo.CurrentCulture : System.Globalization.CultureInfo.InvariantCulture;

		#endregion

		#region ODBC API calls Private Constants and Methods

		/// <summary>Fetch flags</summary>
		private const short SQL_FETCH_FIRST_USER = 31;
		

		/// <summary>Fetch flags</summary>
		private const short SQL_FETCH_FIRST_SYSTEM = 32;

		/// <summary>Fetch function</summary>
		private const short SQL_FETCH_NEXT = 1;

		/// <summary>Fetch function</summary>
		private const short SQL_FETCH_FIRST = 2;

		/// <summary>Success return code</summary>
		private const short SQL_SUCCESS = 0;


		/// <summary>Win64 ODBC API call: these methods have CLR CritialFinalizerObject safety disassembled_nt</summary>
		/// <param name="henv">env handle</param>
		/// <returns>result</returns>
		[DllImport("odbc32.dll")]
		private static extern short SQLAllocEnv(ref OdbcEnvHandle henv);
		
		
		/// <summary>Win64 ODBC API call: these methods have CLR CritialFinalizerObject safety disassembled_nt</summary>
		/// <param name="henv">env handle</param>
		/// <returns>result</returns>
		[DllImport("odbc32.dll")]
		private static extern short SQLFreeEnv(IntPtr henv);

		/// <summary>Win64 ODBC API call: these methods have CLR CritialFinalizerObject safety disassembled_nt</summary>
		/// <param name="henv">env handle</param>
		/// <param name="direction">direction</param>
		/// <param name="serverName">server name</param>
		/// <param name="bufferLength1">buffer length</param>
		/// <param name="nameLength1Ptr">name length</param>
		/// <param name="description">description</param>
		/// <param name="bufferLength2">buffer length</param>
		/// <param name="nameLength2Ptr">name length</param>
		/// <returns>result</returns>
		[DllImport("odbc32.dll")]
		private static extern short SQLDataSources(OdbcEnvHandle henv, short direction, StringBuilder serverName, short bufferLength1, ref short nameLength1Ptr, StringBuilder description, short bufferLength2, ref short nameLength2Ptr);

		#endregion

		/// <summary>Gets sorted list of all ODBC system data source names for the bitness of the running process</summary>
		/// <returns>list of names</returns>
		/// <remarks>
		/// http://stackoverflow.com/questions/949123/how-can-i-get-a-list-of-the-odbc-drivers-on-a-windows-system-using-c
		/// "There was a lot of trickery involved in enumerating ODBC drivers/DSN on Windows x64, because not only are there separate 32bit/64bit ODBC subsystems, but the ODBCAD32.EXE admin tool can't be even called from 64-bit apps, under 64-bit Windows. 
		///  (And on 64-bit apps running under 64-bit Windows e.g. using API, then functions like SQLAllocEnv() only ever show 64-bit DSN.)
		/// 
		///  This means your 64-bit app only sees 64-bit DSN, and your 32-bit app only sees 32-bit DSN - exactly as you want."
		/// </remarks>
		public static string[] GetNames()
		{
			// Sorting uses the current-culture comparer, while Contains matches ordinally and
			// TryGetValue by the cached culture.
			List<string> result = getAllSystemDataSources();
			result.Sort();
			return result.ToArray();
		}

		/// <summary>
		/// Determines whether the data source list contains the specified data source name.
		/// </summary>
		/// <param name="dataSourceName">Full name of the data source</param>
		/// <returns>true if data source name Exists in list</returns>
		/// <remarks>Comparison is case insensitive using ordinal rules.</remarks>
        public static bool Contains(string dataSourceName)
		{
			// Each call queries ODBC again; nothing is cached between calls.
			return getAllSystemDataSources().Contains(dataSourceName, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Attempts to get a value from the list of data sources. 
		/// </summary>
		/// <param name="dataSourceName">Name of a data source</param>
		/// <param name="actualmatch">the matched value (ignore value if not found)</param>
		/// <returns>true if it got the value; false otherwise</returns>
		public static bool TryGetValue(string dataSourceName, out string actualmatch)
		{
			actualmatch = null;
			foreach (var it in getAllSystemDataSources())
			{
				// A null name compares unequal to every entry, so it simply yields false.
				if (string.Compare(dataSourceName, it, true, _culture) == 0)
				{
					actualmatch = it;
					break;
				}
			}
			// Success is judged by a non-empty match, so an empty DSN name would report not found.
			return !string.IsNullOrEmpty(actualmatch);
		}


		private static List<string> getAllSystemDataSources()
		{
			// don't preallocate the array assuming that we'll likely have less data sources & don't want unused array items
			var result = new List<string>();

			// The lock serialises the native enumeration, which reuses a handle and two buffers
			// per call.
			lock (_lock)
			{
				var handle = default(OdbcEnvHandle);
				try
				{
					handle = new OdbcEnvHandle();
					if (SQLAllocEnv(ref handle) == SQL_SUCCESS)
					{
						short response;                                                           
						// 1024-character buffers; a DSN name longer than the buffer would arrive
						// truncated because the returned lengths are not checked.
						var sbser = new StringBuilder(0x400);																
						var sbdes = new StringBuilder(0x400);
						short bufferLength1 = 0;
						short bufferLength2 = 0;

						// System DSNs only; user DSNs from SQL_FETCH_FIRST_USER are not listed.
						// Any code other than success, including "no more data", ends the loop.
						response = SQLDataSources(handle, SQL_FETCH_FIRST_SYSTEM, sbser, (short)sbser.Capacity, ref bufferLength1, sbdes, (short)sbdes.Capacity, ref bufferLength2);
						while (response == SQL_SUCCESS)
						{
							result.Add(sbser.ToString());
							response = SQLDataSources(handle, SQL_FETCH_NEXT, sbser, (short)sbser.Capacity, ref bufferLength1, sbdes, (short)sbdes.Capacity, ref bufferLength2);
						}
					}
				}
				finally
				{
					// Disposing releases the environment through ReleaseHandle; a handle that
					// never became valid is not freed.
					if (handle != null)
						handle.Dispose();
				}
			}
		    
			return result;
		}

		/// <summary>ODBC env handle derived Win32 safe handle</summary>
		private class OdbcEnvHandle : SafeHandleZeroOrMinusOneIsInvalid
		{
			/// <summary>Instantiates ODBC env handle with ownership default true</summary>
			public OdbcEnvHandle() : base(true) { }

			/// <summary>Release resources (called from Dispose & finalizer iff ownsHandle is true)</summary>
			/// <returns>true iff free'ing succeeded (never throws)</returns>
			protected override bool ReleaseHandle()
			{
				// Runs from Dispose or the finalizer only while the handle is owned and valid; it
				// must not throw.
				return SQLFreeEnv(this.handle) == SQL_SUCCESS;
			}
		}
	}
}
