using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Services;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Unity;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Stores and compiles a new version of a project.
	/// Optionally will replaced a referenced assembly in one or the dependent projects with a newly imported assembly.
	/// Intended for use with <see cref="AssemblyReplacementManager"/>
	/// </summary>
	internal class AssemblyReplacement
	{
		/// <summary>
		/// Internal for testability
		/// </summary>
		internal bool _hasChanges = false;

		/// <summary>
		/// Never returns null: before any compile has run, or after the constructor alone, callers
		/// get an empty result with no errors and no assembly.
		/// </summary>
		internal CompilationResults CompilationResults
		{
			get
			{
				if (_compilationResults == null)
				{
					//end user should never see this because the errors
					//will be thrown when the automation server sees null
					_compilationResults = new CompilationResults(
						string.Empty,
						new System.CodeDom.Compiler.CompilerErrorCollection(),
						null);
				}

				return _compilationResults;
			}
		}

		/// <summary>
		/// Internal for testability
		/// </summary>
		internal long _replacedAssemblyID;
		
		/// <summary>
		/// Internal for testability
		/// </summary>
		internal AssemblyInfo _importedAssembly;
		
		private readonly Session _session;
		private AssemblyInfo _newAssemblyInfo;
		private readonly ReplaceAssemblyCompilationDetails _compilationDetails;
		private CompilationResults _compilationResults;
		private IList<AssemblyInfo> _newReferences;
		private ProjectVersion _newProjectVersion;

		/// <param name="session">open Unity session</param>
		/// <param name="replacedAssemblyID">assembly to replace on the <paramref name="dependentProjectID"/></param>
		/// <param name="importedAssembly">assembly to replace with</param>
		/// <param name="dependentProjectID">the project who needs it's assembly reference replaced</param>
		internal AssemblyReplacement(Session session, long replacedAssemblyID, AssemblyInfo importedAssembly, long dependentProjectID)
		{
			_replacedAssemblyID = replacedAssemblyID;
			_importedAssembly = importedAssembly;
			_session = session;
			_compilationDetails = new ReplaceAssemblyCompilationDetails(_session, dependentProjectID);
			_newReferences = _compilationDetails.References;
		}

		/// <summary>
		/// Checks if the assembly already exists. Call before <see cref="AddAutomationAssembly"/>
		/// </summary>
		/// <param name="name">typically Assembly.FullName</param>
		internal static bool AutomationAssemblyExists(string name)
		{
			return Compiler.AutomationAssemblyExists(name);
		}

		/// <summary>
		/// A newly imported assembly that must be added before compilation commences <see cref="Execute" />
		/// </summary>
		/// <param name="name">typically Assembly.FullName</param>
		/// <param name="assemblyBytes">assembly dll bytes</param>
		internal static void AddAutomationAssembly(string name, byte[] assemblyBytes)
		{
			Compiler.AddAutomationAssembly(name, assemblyBytes);
		}


		/// <summary>
		/// Replaces an assembly reference in the dependent project with the newly imported assembly
		/// </summary>
		internal void UpdateImportedAssemblyReference()
		{
			// If no reference matches the replaced ID, FirstOrDefault yields null and Remove finds
			// nothing, so the imported assembly is simply added.
			_newReferences.Remove(_newReferences.FirstOrDefault(a => a.ID.Equals(_replacedAssemblyID)));
			_newReferences.Add(_importedAssembly);
			_hasChanges = true;
		}

		/// <summary>
		/// Replaces assembly reference for a library reference in the dependent project with the newly updated library
		/// </summary>
		internal void UpdateLibraryReference(long updatedReferencedLibraryID, AssemblyInfo updatedLibrary)
		{
			// Libraries are matched by project ID rather than assembly ID, because the updated
			// library was compiled into a new assembly with a new ID.
			var libraryToRemove = _newReferences.FirstOrDefault(ai => ai.ProjectID == updatedReferencedLibraryID);
			if (libraryToRemove != null)
			{
				_newReferences.Remove(libraryToRemove);
			}

			_newReferences.Add(updatedLibrary);
			_hasChanges = true;
		}

		/// <summary>
		/// Returns the newly stored assembly, or null when compilation or storing failed; without
		/// pending changes it returns whatever a previous run left, which is null on a fresh
		/// instance.
		/// </summary>
		internal AssemblyInfo Execute(string versionComment)
		{
			if (_hasChanges)
			{
				// Must run before the new version is stored, because storing creates a newer
				// version and the unpublished edits would otherwise be lost; they are stored again
				// afterwards.
				_compilationDetails.PopulateUnpublishedVersion();

				//create a new version
				_newProjectVersion = storeProject(_compilationDetails.Project, _compilationDetails.SourceFiles, versionComment);

				//replace the compile version with the latest version
				//(before the unpublished version was stored)
				_compilationDetails.Version = _newProjectVersion.Version;

				// Relies on _newProjectVersion, so it has to run after the new version is stored.
				updateOldVersionAssemblyComments(_compilationDetails);

				// compile code using tools.dll in Unity
				bool success;
				using (var compiler = new Compiler(_session, _compilationDetails))
				{
					success = compiler.Execute();
					_compilationResults = compiler.Results;

					if (success)
					{

						//compile success store an assembly
						success &= storeAssembly(_compilationDetails, _compilationResults, versionComment);

						if (success)
						{
							//update new version to have the successful assembly id
							_newProjectVersion.Publish(_newAssemblyInfo);
						}
					}
					else
					{
						_newAssemblyInfo = null;
					}

					// On failure the new version is left stored but unpublished and not made
					// current, and the unpublished edits are stored again on top of it.
					if (!success)
					{
						//if we don't compile success, the assembly change should be removed
						updateUnpublishedVersion(_compilationDetails);

						_hasChanges = false;
						return null;
					}
				}

				//compile success
				//ensure that the automation server gets latest version when it retrieves the project
				_compilationDetails.Project.SetCurrentVersion(_newProjectVersion);

				// Stored after the current version is set, so the user's unpublished edits are
				// again the newest version and now carry the imported assembly.
				updateUnpublishedVersion(_compilationDetails);

				_hasChanges = false;
			}

			return _newAssemblyInfo;
		}

		private ProjectVersion storeProject(Project project, IEnumerable<SourceInfo> sourceFiles, string versionComment)
		{
			return Project.Store(_session, project, versionComment, sourceFiles, _newReferences);
		}

		private void updateUnpublishedVersion(ReplaceAssemblyCompilationDetails compilationDetails)
		{
			if (compilationDetails.HasUnpublishedVersion)
			{
				var inheritedReferences = compilationDetails.UnpublishedVersionReferences.ToList();
				// The same swap as UpdateImportedAssemblyReference, applied to the references the
				// unpublished version had.
				inheritedReferences.Remove(inheritedReferences.FirstOrDefault(a => a.ID.Equals(_replacedAssemblyID)));
				inheritedReferences.Add(_importedAssembly);

				Project.Store(_session,
					compilationDetails.Project,
					compilationDetails.UnpublishedVersionComments,
					compilationDetails.UnpublishedVersionSourceFiles,
					inheritedReferences);
			}
		}

		private void updateOldVersionAssemblyComments(ReplaceAssemblyCompilationDetails compilationDetails)
		{
			//update the assembly source meta data
			var oldAssemblyInfo = compilationDetails.CurrentVersionAssembly;
			oldAssemblyInfo.Description = ConfigurationServiceUtility
				.GetAssemblyDescription(
					_session, 
					compilationDetails.Project.Description, 
					_newProjectVersion.Comments);
			AssemblyInfo.Update(_session, oldAssemblyInfo);
		}

		/// <summary>
		/// Any exception while building or storing the assembly is swallowed and reported as false;
		/// the caller then sees null and rolls back.
		/// </summary>
		private bool storeAssembly(ReplaceAssemblyCompilationDetails compilationDetails, CompilationResults compilationResults, string versionComment)
		{
			try
			{
				var assembly = compilationResults.Assembly;
				//create the meta
				var assemblyInfo = new AssemblyInfo();
				assemblyInfo.DisplayName = compilationDetails.CurrentVersionAssembly.DisplayName;
				assemblyInfo.AssemblyType = compilationDetails.CurrentVersionAssembly.AssemblyType;
				assemblyInfo.AssemblyName = assembly.FullName;
				assemblyInfo.HashCode = assembly.GetDllHash();
				assemblyInfo.RuntimeVersion = assembly.RuntimeVersion;
				assemblyInfo.AssemblyStatus = AssemblyStatus.Ok;

				var dllBytes = assembly.GetDllBytes();
                var pdbBytes = assembly.GetPdbBytes();
				var xmlDocBytes = assembly.GetXmlDocBytes();

				var assemblyInfoDataAccess = new AssemblyInfoDataAccess(_session);
				// Two line breaks, so each labelled part is separated by a blank line.
				var descriptionDelimiter = string.Format("{0}{0}", Environment.NewLine);

				var maxDescriptionLength = assemblyInfoDataAccess.GetMaxAllowedAssemblyDescriptionLength();
				
				var descriptionParts = new[]
				{
					string.Format("Project Description:{0}{1}", Environment.NewLine, compilationDetails.Project.Description),
					string.Format("Version Comments:{0}{1}", Environment.NewLine, versionComment)
				};

				// The description is held to the column length the data store reports, so a long
				// project description or comment cannot make the store fail.
				var safeDescription = ConfigurationServiceUtility.SmartConcat(
					maxDescriptionLength,
					descriptionDelimiter,
					descriptionParts);

				assemblyInfo.Description = safeDescription;

				//store
				AssemblyInfo.Store(_session, assemblyInfo, StringUtils.ConvertToBase64String(dllBytes), StringUtils.ConvertToBase64String(pdbBytes), StringUtils.ConvertToBase64String(xmlDocBytes), _newReferences, getHandlerForNewVersion(compilationDetails.ScriptHandler));

				_newAssemblyInfo = assemblyInfo;
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copy the handler, update assembly ID and reset unique ID fields
		/// </summary>
		/// <param name="currentHandler"></param>
		/// <returns></returns>
		private Handler getHandlerForNewVersion(Handler currentHandler)
		{
			if (currentHandler != null)
			{
				currentHandler.AssemblyID = _newProjectVersion.AssemblyID;
				currentHandler.IsNew = true;

				foreach (var category in currentHandler.HandlerCategories)
				{
					category.ID = 0;
					category.IsNew = true;
				}
			}

			return currentHandler;
		}
	}
}
