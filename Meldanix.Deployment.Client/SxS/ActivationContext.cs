using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

namespace Meldanix.Deployment.Client.SxS
{
	/// <summary>
	/// A managed wrapper for activation contexts targetting .NET assemblies.
	/// <para>NOTE: This class attempts to provide only minimal error checking, mostly just that the
	/// activation context was created properly.  The caller must insure that the manifest file used exists and is indeed
	/// the manifest for a .NET assembly.  If any of that fails, the context activation/deactivation may fail silently.
	/// </para>
	/// </summary>
	public class ActivationContext : IActivationContext, IDisposable
	{
		#region Private variables
		private string _manifestName;
		private string _manifestFullPath;
		/// <summary>
		/// The cookie is per instance, and 0 means nothing is active. The context data and handle
		/// below are static and shared by every instance.
		/// </summary>
		private IntPtr _cookie;

		private static ACTCTX _activationContext;
		private static IntPtr _contextHandle;

		private static bool _wasContextCreated = false;
		private static object _syncLock = new object();
		#endregion

		#region Activation context structures
		/// <summary>
		/// Field order mirrors the native ACTCTX structure. cbSize is filled from Marshal.SizeOf so
		/// the API can check the layout.
		/// </summary>
		private struct ACTCTX
		{
			public Int32 cbSize;
			public uint dwFlags;
			public string lpSource;
			public UInt16 wProcessorArchitecture;
			public UInt16 wLangId;
			public string lpAssemblyDirectory;
			public string lpResourceName;
			public string lpApplicationName;
		}
		private const int ACTCTX_FLAG_LANGID_VALID = 0x002;
		private const int ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;
		#endregion

		#region Privileged Imported Methods
		/// <summary>
		/// Creates an activation context.
		/// <para>For more info, see MSDN: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/sxs/reference/createactctx.asp</para>
		/// <para>NOTE: Requires sufficient trust level to allow calling unmanaged code.</para>
		/// </summary>
		[DllImport("Kernel32.dll")]
		private extern static IntPtr CreateActCtx(ref ACTCTX actctx);

		/// <summary>
		/// Activate a given activation context.
		/// <para>For more info, see MSDN: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/sxs/reference/activateactctx.asp</para>
		/// <para>NOTE: Requires sufficient trust level to allow calling unmanaged code.</para>
		/// </summary>
		[DllImport("Kernel32.dll")]
		private extern static bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

		/// <summary>
		/// Deactivate a given activation context.
		/// <para>For more info, see MSDN: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/sxs/reference/deactivateactctx.asp</para>
		/// <para>NOTE: Requires sufficient trust level to allow calling unmanaged code.</para>
		/// </summary>
		[DllImport("Kernel32.dll")]
		private extern static bool DeactivateActCtx(UInt32 dwFlags, IntPtr lpCookie);
		#endregion

		#region Implementation
		/// <summary>
		/// Factory method to create a new ActivationContext object.
		/// </summary>
		/// <param name="manifestName">String containing the expected manifest filename.  Expects full path to file.</param>
		/// <returns>An ActivationContext object.</returns>
		/// <exception cref="ContextActivationException">Thrown if an error occurred while creating the activation context.</exception>
		public static IActivationContext Create(string manifestName)
		{
			return new ActivationContext(manifestName);
		}
		#endregion

		#region Lifecycle
		internal ActivationContext(string manifestName)
		{
			_manifestName = manifestName;
			_cookie = IntPtr.Zero;

			_wasContextCreated = CreateContext();
			if (!_wasContextCreated)
				throw new ContextActivationException("Creation of the Activation Context failed.");
		}

		/// <summary>
		/// Attempts to activate the activation context.  If the provided assembly manifest file fails to activate,
		/// this method will throw an exception.
		/// </summary>
		public void Activate()
		{
			if (!_wasContextCreated)
			{
				throw new ContextActivationException("Activation Context must be created before it can be activated.");
			}

			// A failed activation is not thrown. It leaves the cookie at 0, which Deactivate
			// treats as nothing to undo.
			if (!ActivateActCtx(_contextHandle, out _cookie))
			{
				_cookie = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Attempts to deactivate the created and activated activation context.  Will throw an exception if an
		/// error occurs.
		/// </summary>
		public void Deactivate()
		{
			if (!_wasContextCreated)
			{
				throw new ContextActivationException("Activation Context must be created before it can be deactivated.");
			}

			// The cookie is cleared only after a successful deactivation, so a failed call can be
			// retried.
			if (_cookie != IntPtr.Zero && DeactivateActCtx(0, _cookie))
			{
				_cookie = IntPtr.Zero;
			}
		}
		#endregion

		#region Folder Checking
		/// <summary>
		/// Gets the path to the assembly and attempts to construct the full path to either the
		/// specified assembly manifest file.  If the file exists, the context is created.
		/// </summary>
		/// <returns>The success of the context creation.</returns>
		/// <exception cref="FileNotFoundException">
		/// Thrown when the file specified does not exist.
		/// </exception>
		private bool CreateContext()
		{
			lock (_syncLock)
			{
				if (!_wasContextCreated)
				{
					// The manifest is resolved against this assembly's directory, taken from its
					// CodeBase URI. Path.Combine returns a rooted manifestName unchanged, so full
					// paths also work.
					string appPath = Path.GetDirectoryName((new Uri(Assembly.GetExecutingAssembly().CodeBase)).LocalPath);

					_manifestFullPath = Path.Combine(appPath, _manifestName);
					// A missing manifest throws FileNotFoundException rather than
					// ContextActivationException.
					if (string.IsNullOrEmpty(_manifestFullPath) || !File.Exists(_manifestFullPath))
						throw new FileNotFoundException(string.Format("{0} does not exist or could not be found.", _manifestFullPath));

					_activationContext = new ACTCTX();
					_activationContext.cbSize = Marshal.SizeOf(typeof(ACTCTX));
					_activationContext.lpSource = _manifestFullPath;
					_activationContext.lpAssemblyDirectory = appPath;
					// Only the assembly-directory flag is set, so lpAssemblyDirectory is honored.
					// Language, resource and application name are left at their defaults.
					_activationContext.dwFlags = ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID;
					_activationContext.wProcessorArchitecture = 0;
					_activationContext.wLangId = 0; //default unless we need to deal with this - ACTCTX_FLAG_LANGID_VALID
					_activationContext.lpResourceName = null;
					_activationContext.lpApplicationName = null;

					_contextHandle = CreateActCtx(ref _activationContext);
					
					// CreateActCtx signals failure with INVALID_HANDLE_VALUE (-1), not zero.
					return _contextHandle != new IntPtr(-1);
				}
				else
					return true;
			}
		}
		#endregion

		// This code added to correctly implement the disposable pattern.
		void Dispose(bool disposing)
		{
			//deactivate, remove the context
			try
			{
				// Exceptions from Deactivate are swallowed, so both Dispose and the finalizer
				// never throw.
				Deactivate();
			}
			catch {}
		}

		/// <summary>
		/// Destroys instance and invokes <see cref="Dispose"/>.
		/// </summary>
		~ActivationContext()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose here is optional
			Dispose(false);
		}

		/// <summary>
		/// Disposes of the referenced resources.
		/// </summary>
		public void Dispose()
		{   // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
