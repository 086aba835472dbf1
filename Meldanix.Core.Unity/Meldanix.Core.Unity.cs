/*
 * Compiles a project's source against its referenced assemblies inside a temporary folder supplied
 * by CompilationHelper. CompilationDetailsBase subclasses supply language, references, source and
 * version. Compiler.Execute writes each reference's dll, pdb and XML doc fragments to files,
 * resolves a path for every reference, then calls TryCompile and stores the results. Automation
 * assemblies are held in a static, process-wide cache keyed by simple name and written out on
 * demand. Disposing the Compiler deletes the folder recorded by Execute.
 */
using System;
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;

namespace Meldanix.Core.Unity
{
	public abstract class CompilationDetailsBase
	{
		private readonly Session _session;
		private readonly long _projectID;

		/// <summary>
		/// This constructor leaves Version at 0 until a caller sets it.
		/// </summary>
		internal CompilationDetailsBase(Session session, long projectID)
		{
			_session = session;
			_projectID = projectID;
		}

		internal CompilationDetailsBase(Session session, ProjectVersion projectVersion)
		{
			_session = session;
			_projectID = projectVersion.ID;
			Version = projectVersion.Version;
		}

		protected Meldanix.Core.Session Session
		{
			get { return _session; }
		}

		internal long ID
		{
			get { return _projectID; }
		}

		internal long Version { get; set; }

		internal abstract ScriptLanguage Language { get; }
		internal abstract IList<AssemblyInfo> References { get; }
		internal abstract string[] SourceFileCode { get; }
	}

	public class Compiler : IDisposable
	{
		private const string ASSEMBLY_FILENAME = "UnityAssembly{0}";

		private readonly Session _session;
		private readonly CompilationDetailsBase _compilationDetails;
		private string _compilationPath;
		private Meldanix.Unity.Common.Compilation.CompilationResults _compilationResults;

		private bool _isDisposed;

		public Meldanix.Unity.Common.Compilation.CompilationResults Results
		{
			get { return _compilationResults; }
		}
		public Compiler(Session session, CompilationDetailsBase compilationDetails)
		{
			_session = session;
			_compilationDetails = compilationDetails;
		}

		public bool Execute()
		{
			using (var compilationHelper = new Meldanix.Unity.Common.Compilation.CompilationHelper())
			{
				// The path is kept because getReferencePaths and Dispose both use it after this
				// line.
				_compilationPath = compilationHelper.DomainPath;
				// Files must be written first: getReferencePaths only builds the paths of the
				// UnityAssembly{ID}.dll files written here, without checking them.
				createCompilationFiles(compilationHelper);
				string[] referencePaths;
				CompilerErrorCollection compilerError;

			var compileErrorGenerated = getReferencePaths(_compilationDetails.References.ToList(), out referencePaths);

			if(compileErrorGenerated == null)
			{
				return compilationHelper.TryCompile(_compilationDetails.ID, _compilationDetails.Version,
						referencePaths, _compilationDetails.SourceFileCode, _compilationDetails.Language, false,
						out _compilationResults);
			}
			// A reference that could not be found is reported as a single compiler error, and
			// compilation is not attempted.
			compilerError = new CompilerErrorCollection();
			compilerError.Add(compileErrorGenerated);
			_compilationResults = new Meldanix.Unity.Common.Compilation.CompilationResults(string.Empty, compilerError, null);
			return false;
			}
		}

		private static ConcurrentDictionary<string, byte[]> _automationAssemblyPaths = new ConcurrentDictionary<string, byte[]>();

		internal static bool AutomationAssemblyExists(string name)
		{
			var assemblyName = new AssemblyName(name);
			return _automationAssemblyPaths.ContainsKey(assemblyName.Name);
		}

		internal static void AddAutomationAssembly(string name, byte[] assemblyBytes)
		{
			var assemblyName = new AssemblyName(name);
			// TryAdd ignores a name already present, so the first bytes registered for a simple
			// name stay in use.
			_automationAssemblyPaths.TryAdd(assemblyName.Name, assemblyBytes);
		}

		private void createCompilationFiles(Meldanix.Unity.Common.Compilation.CompilationHelper compilationHelper)
		{
			foreach (var r in _compilationDetails.References)
			{
				List<byte[]> dllFragments;
				List<byte[]> pdbFragments;
				List<byte[]> xmlDocFragments;

				r.GetDataBytes(_session, out dllFragments, out pdbFragments, out xmlDocFragments);

				// Reference 42 becomes UnityAssembly42, giving UnityAssembly42.dll, .pdb and .xml
				// side by side.
				var filename = string.Format(ASSEMBLY_FILENAME, r.ID);
				using (var stream = new FileStream(
					Path.Combine(compilationHelper.DomainPath, filename + ".dll"), FileMode.Create))
				{
					foreach (var fragment in dllFragments)
					{
						stream.Write(fragment, 0, fragment.Length);
					}

					stream.Flush();
				}

				// The pdb and XML doc files are written only when there are fragments; the dll
				// file is created even when empty.
				if (pdbFragments != null && pdbFragments.HasItems())
				{
					using (var stream = new FileStream(Path.Combine(compilationHelper.DomainPath, filename + ".pdb"), FileMode.Create))
					{
						foreach (var pdbFragment in pdbFragments)
						{
							stream.Write(pdbFragment, 0, pdbFragment.Length);
						}

						stream.Flush();
					}
				}

				if (xmlDocFragments != null && xmlDocFragments.HasItems())
				{
					using (var stream = new FileStream(Path.Combine(compilationHelper.DomainPath, filename + ".xml"), FileMode.Create))
					{
						foreach (var pdbFragment in xmlDocFragments)
						{
							stream.Write(pdbFragment, 0, pdbFragment.Length);
						}

						stream.Flush();
					}
				}
			}
		}

		private CompilerError getReferencePaths(IList<AssemblyInfo> references, out string[] referencePaths)
		{
			referencePaths = null;
			if (references != null)
			{
				// The array has one slot per reference, in reference order; a slot stays null for
				// a non-platform reference whose ID is not positive.
				referencePaths = new string[references.Count];

				// Build a list of all references that are needed to compile the script.
				for (var idx = 0; idx < references.Count; idx++)
				{
					if (references[idx].AssemblyType == AssemblyType.PlatformAssembly)
					{
						try
						{
							byte[] assemblyBytes;
							var name = new AssemblyName(references[idx].AssemblyName);
							// A cached automation assembly wins over a platform assembly of the
							// same simple name.
							if (!_automationAssemblyPaths.TryGetValue(name.Name, out assemblyBytes))
							{
								// Only platform assemblies have an assembly name reference rather than an ID. 
								// In this case, we can just put the name into the references as we are certain the platform
								// assembly exists on the server.
								referencePaths[idx] =
									Assembly.ReflectionOnlyLoad(references[idx].AssemblyName).Location;
							}
							else
							{
								// Each automation assembly is written to a file named after its
								// simple assembly name.
								var assemblyPath = Path.Combine(_compilationPath, name.Name + ".dll");
								using (var stream = File.OpenWrite(assemblyPath))
								{
									stream.Write(assemblyBytes, 0, assemblyBytes.Length);
								}
								referencePaths[idx] = assemblyPath;
							}
						}
						catch (FileNotFoundException fe)
						{
							// The first missing file stops the loop and becomes the returned
							// error; later references are not resolved.
							return new CompilerError(fe.FileName, 0, 0, string.Empty, fe.Message){IsWarning = false};
						}
					}
					else if (references[idx].AssemblyType != AssemblyType.PlatformAssembly
						&& references[idx].ID > 0)
					{
						var filename = string.Format(ASSEMBLY_FILENAME, references[idx].ID);
						referencePaths[idx] = Path.Combine(_compilationPath, filename + ".dll");
					}
				}
			}

			return null;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// The flag makes repeated Dispose calls delete the folder only once.
				Meldanix.Unity.Common.Utility.DeleteDirectory(_compilationPath);
				_isDisposed = true;
			}
		}
	}
}
