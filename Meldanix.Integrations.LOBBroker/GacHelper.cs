/*
 * Checks whether an assembly is registered in the Windows global assembly cache by calling the
 * native Fusion API through COM interop. DoesAssemblyExistInGac strips a trailing .dll with
 * ConvertToGacName, creates an IAssemblyCache through CreateAssemblyCache and asks it for the
 * assembly's info. A nonzero HRESULT at either step yields false. The interfaces, struct and flag
 * enums mirror native declarations, so their layout and member order must match the native
 * definitions.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Meldanix.Integrations.LOBBroker
{
    public static class GacHelper
	{
		/// <summary>
		/// Native entry point that opens an enumerator over cached assemblies; it returns an
		/// HRESULT instead of throwing.
		/// </summary>
		[DllImport("Fusion.dll", CharSet = CharSet.Auto)]
		private static extern int CreateAssemblyEnum(
			out IAssemblyEnum ppEnum,
			IntPtr pUnkReserved,
			IAssemblyName pName,
			uint dwFlags,
			int pvReserved);

		/// <summary>
		/// Native entry point that returns the cache object used by DoesAssemblyExistInGac; a
		/// return of 0 means success.
		/// </summary>
		[DllImport("Fusion.dll", CharSet = CharSet.Auto)]
		private static extern Int32 CreateAssemblyCache(
			out IAssemblyCache ppAsmCache, Int32 dwReserved);

		/// <summary>
		/// Bit flags that can be combined with |; for example, Version | Culture gives 0x3.
		/// </summary>
		[Flags]
		private enum AssemblyDisplayFlags : uint
		{
			Version = 0x00000001,
			Culture = 0x00000002,
			PublicKeyToken = 0x00000004,
			PublicKey = 0x00000008,
			Custom = 0x00000010,
			ProcessorArchitecture = 0x00000020,
			LanguageID = 0x00000040,
		}

		/// <summary>
		/// In a ComImport interface the declared member order fixes the vtable slots. Members must
		/// not be reordered, added or removed in between, or calls reach the wrong native method.
		/// PreserveSig hands back the raw HRESULT rather than raising an exception.
		/// </summary>
		[ComImport]
		[Guid("21b8916c-f28e-11d2-a473-00c04f8ef448")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IAssemblyEnum
		{
			[PreserveSig]
			int GetNextAssembly(IntPtr pvReserved, out IAssemblyName ppName, uint dwFlags);

			[PreserveSig]
			int Reset();

			[PreserveSig]
			int Clone(out IAssemblyEnum ppEnum);
		}

		//IAssemblyName  https://github.com/dotnet/coreclr/blob/b0dc1a1a6b4fb820cdac7a9f5e0ababf6e69e53f/src/tools/superpmi/superpmi-shared/inc/fusion.h#L381
		[ComImport, Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IAssemblyName
		{
			/// <summary>
			/// MethodImplOptions.PreserveSig has the same effect as the PreserveSig attribute used
			/// on the other interfaces.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int SetProperty(
				uint PropertyId,
				IntPtr pvProperty,
				uint cbProperty);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int GetProperty(
				uint PropertyId,
				IntPtr pvProperty,
				ref uint pcbProperty);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int Finalize();

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int GetDisplayName(IntPtr szDisplayName, ref uint pccDisplayName, uint dwDisplayFlags);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int BindToObject(
				object refIID,
				object pUnkSink,
				object pUnkContext,
				[MarshalAs(UnmanagedType.LPWStr)] string szCodeBase,
				Int64 llFlags,
				Int32 pvReserved,
				uint cbReserved,
				out Int32 ppv);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int GetName(
				out uint lpcwBuffer,
				out Int32 pwzName);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int GetVersion(
				out uint pdwVersionHi,
				out uint pdwVersionLow);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int IsEqual(IAssemblyName pName, uint dwCmpFlags);

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			int Clone(out IAssemblyName pName);
		}

		//IAssemblyCache https://github.com/dotnet/coreclr/blob/b0dc1a1a6b4fb820cdac7a9f5e0ababf6e69e53f/src/tools/superpmi/superpmi-shared/inc/fusion.h#L533
		[StructLayout(LayoutKind.Sequential, Size = 24)]
		private struct AssemblyInfoStruct
		{
			public uint cbAssemblyInfo;
			public uint dwAssemblyFlags;
			public ulong uliAssemblySizeInKB;
			/// <summary>
			/// DoesAssemblyExistInGac fills this with cchBuf spaces, so the string's length matches
			/// the count in cchBuf.
			/// </summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			public string currentAssemblyPathBuf;
			public uint cchBuf; // size of path buf.
		}

		[ComImport]
		[Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IAssemblyCache
		{
			[PreserveSig]
			int UninstallAssembly(
				uint dwFlags,
				[MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
				IntPtr pvReserved,
				out uint pulDisposition);

			[PreserveSig]
			int QueryAssemblyInfo(
				uint dwFlags,
				[MarshalAs(UnmanagedType.LPWStr)] string pszAssemblyName,
				ref AssemblyInfoStruct assemblyInfo);

			[PreserveSig]
			int CreateAssemblyScavenger(
				out object ppAsmScavenger);

			[PreserveSig]
			int InstallAssembly(
				uint dwFlags,
				[MarshalAs(UnmanagedType.LPWStr)] string pszManifestFilePath,
				IntPtr pvReserved);
		}

		/// <summary>
		/// The flags above can be added to have multiple flags at once
		/// </summary>
		[Flags]
		private enum AssemblyCacheFlags : uint
		{
			Zap = 0x00000001,
			Gac = 0x00000002,
			Download = 0x00000004
		}

		/// <summary>
		/// Returns true only when the cache object is created and QueryAssemblyInfo returns 0 for
		/// the converted name. The path and sizes written into assemblyInfo are not used.
		/// </summary>
		public static bool DoesAssemblyExistInGac(string assemblyName)
		{
			AssemblyInfoStruct assemblyInfo = new AssemblyInfoStruct();
			assemblyInfo.cchBuf = 512; // Size of path buf.
			// Built from cchBuf, so the string length always equals the declared buffer size.
			assemblyInfo.currentAssemblyPathBuf = new String(' ', (int)assemblyInfo.cchBuf);
			IAssemblyCache ac;

			if (CreateAssemblyCache(out ac, 0) == 0)
			{
				if(ac.QueryAssemblyInfo(1, ConvertToGacName(assemblyName), ref assemblyInfo ) != 0)
					return false;
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes a trailing ".dll" of 4 characters in any letter case. "Sample.Data.DLL" becomes
		/// "Sample.Data", and "Sample.Data" is returned unchanged. A null name throws
		/// NullReferenceException at EndsWith.
		/// </summary>
		public static string ConvertToGacName(string assemblyName)
		{
			if (assemblyName.EndsWith(".dll", true, System.Globalization.CultureInfo.CurrentCulture))
			{
				return assemblyName.Substring(0, assemblyName.Length - 4);
			}
			return assemblyName;
		}
	}
}
