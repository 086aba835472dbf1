/*
 * Finds and creates the Windows IFilter registered for a file extension by reading the registry.
 * CLSIDFromFileExtension follows the extension's PersistentHandler GUID to the class registered
 * under that handler. TypeFromCLSID turns the class id into a COM type, and GetIFilter creates an
 * instance of it as IPersistFile.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection;

using Microsoft.Win32;

// SUPPORTS : Indexing based on available iFilters in Microsoft Windows

namespace Meldanix.Core.FullText.IFilter
{
	class IFilterHelper
	{
		/// <summary>
		/// Registry path template under HKEY_CLASSES_ROOT; {0} takes the handler GUID, and the
		/// doubled braces produce literal braces.
		/// </summary>
		private static readonly String IFILTERKEY = "\\CLSID\\{0}\\PersistentAddinsRegistered\\{{89BCB740-6119-101A-BCB7-00DD010655AF}}";

		/// <summary>
		/// return CLSID frrom Extension
		/// </summary>
		/// <param name="extension">".txt"</param>
		/// <returns>{5e941d80-bf96-11cd-b579-08002b30bfeb}</returns>
		public static Guid	CLSIDFromFileExtension(String extension)
		{
			// Guid.Empty is returned when the extension has no PersistentHandler key or the
			// handler has no registered class under the template path.
			using (RegistryKey rk = Registry.ClassesRoot)
			{
				using (RegistryKey rkExt = rk.OpenSubKey(extension + "\\PersistentHandler"))
				{
					if (rkExt != null)
					{
						String PersistentHandlerGUID = rkExt.GetValue("") as String;
						using (RegistryKey rkShl = rk.OpenSubKey(String.Format(IFILTERKEY, PersistentHandlerGUID)))
						{
							if (rkShl != null)
							{
								return new Guid(rkShl.GetValue("") as String);
							}
						}
					}
				}
			}
			return Guid.Empty;
		}

		public static Type TypeFromCLSID(Guid clsid)
		{
			return Type.GetTypeFromCLSID(clsid);
		}

		public static IPersistFile GetIFilter(Type t)
		{
			// Creates the COM object through reflection and casts it to IPersistFile; the cast
			// throws if the object does not implement that interface.
			return (IPersistFile)t.InvokeMember("_ctor",
				BindingFlags.CreateInstance, null, null, null);
		}

		public static IPersistFile GetIFilter(String extension)
		{
			return GetIFilter(TypeFromCLSID(CLSIDFromFileExtension(extension)));
		}
	}
}
