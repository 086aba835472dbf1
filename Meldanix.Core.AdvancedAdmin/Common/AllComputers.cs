namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System;
	using System.DirectoryServices;
	using System.Collections.Generic;

	/// <summary>
	/// Static class to provide lists of computer names. 
	/// </summary>
	public static class AllComputers
	{
		#region Private Data

		/// <summary>Used for thread synchronization</summary>
		private static  object _lock = new object();

		/// <summary>this is the "top level" container for searching win2kserver level: single instance</summary>
		private static readonly DirectoryEntry _root = new DirectoryEntry("WinNT:");

		#endregion

		/// <summary>
		/// Retrieves a list of all computers on the network using the WINDOWS Networking Model (WINNT?).
		/// The computer names are always sorted in alphabetical order (not case sensitive)
		/// because LDAP will not return them in any specific order.
		/// </summary>
		/// <returns>Array of strings containing all of the discovered computer names </returns>
		public static string[] GetNames()
		{
			// Names are collected across every domain the WinNT provider exposes, so the same name
			// can appear twice if two domains list it.
			List<string> result = new List<string>();
			lock (_lock)
			{

				foreach (DirectoryEntry domain in _root.Children)
				{
					foreach (DirectoryEntry machine in domain.Children)
					{
						// each one of this is a computer name
						if (machine.SchemaClassName == "Computer")
							result.Add(machine.Name);
					}
				}
				// Sorted under the lock so callers never see a partly built list; the default
				// string comparer is culture-aware.
				result.Sort();
			}

			return result.ToArray();
		}
	}
}
