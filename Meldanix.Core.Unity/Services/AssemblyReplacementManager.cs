using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Manages compiling and storing all projects whose assembly reference needs to change when importing a new assembly
	/// </summary>
	internal class AssemblyReplacementManager
	{
		
		private Dictionary<long, CompilationResults> _projectUpdateResults;

		/// <summary>
		/// Internal for testability
		/// </summary>
		internal Session _session;
		/// <summary>
		/// Internal for testability
		/// </summary>
		internal long _replacedAssemblyID;
		/// <summary>
		/// Internal for testability
		/// </summary>
		internal AssemblyInfo _importedAssembly;
		
		private string _dependentLibraries;
		private IElementList _dependentScripts;
		private string _versionComment;
		private Dictionary<long, AssemblyInfo> _oldNewLibraryXRef;

		/// <param name="session">Open unity session</param>
		/// <param name="replacedAssemblyID">ID of the assembly you want to replace on the dependent projects</param>
		/// <param name="importedAssembly">AssemblyInfo of the newly imported assembly</param>
		/// <param name="dependentLibraries">List of library IDs who's assembly reference needs to be changed</param>
		/// <param name="dependentScripts">elements representing scripts whose assembly reference needs to be changed</param>
		/// <param name="versionComment">comment added to new versions for auditing</param>
		internal AssemblyReplacementManager(Session session, long replacedAssemblyID, AssemblyInfo importedAssembly, string dependentLibraries, IElementList dependentScripts, string versionComment)
		{
			_session = session;
			_replacedAssemblyID = replacedAssemblyID;
			_importedAssembly = importedAssembly;
			_dependentLibraries = dependentLibraries;
			_dependentScripts = dependentScripts;
			_versionComment = versionComment;
		}

		/// <summary>
		/// The order matters: libraries must be rebuilt before scripts so that scripts can pick up
		/// the new library assemblies from the cross reference. Keys are project IDs, and a project
		/// listed twice throws on Add.
		/// </summary>
		internal Dictionary<long, CompilationResults> ReplaceAssembly()
		{
			_projectUpdateResults = new Dictionary<long, CompilationResults>();
			_oldNewLibraryXRef = new Dictionary<long, AssemblyInfo>();

			// Throws before any project is touched if the replaced assembly does not exist.
			updateOldAssemblyStatus();
			updateLibraries();
			updateScripts();
			return _projectUpdateResults;
		}

		private void updateOldAssemblyStatus()
		{
			//the old assembly can no longer be retrieved from the server so change the status
			var assemblyToReplace = AssemblyInfo.FromID(_session, _replacedAssemblyID);
			if (assemblyToReplace == null)
			{
				throw new ApplicationException("Cannot find assembly " + _replacedAssemblyID);
			}

			assemblyToReplace.AssemblyStatus = AssemblyStatus.Obsolete;
			AssemblyInfo.Update(_session, assemblyToReplace);
		}

		private void updateLibraries()
		{
			if (_dependentLibraries != null)
			{
				// Expects a comma separated list of numeric IDs. Empty entries are skipped, but
				// any other non-numeric entry makes Convert throw.
				foreach (var libraryIDString in _dependentLibraries.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var libraryID = Convert.ToInt64(libraryIDString);
					var assemblyReplacement = new AssemblyReplacement(_session, _replacedAssemblyID, _importedAssembly, libraryID);
					assemblyReplacement.UpdateImportedAssemblyReference();
					var newLibraryAssemblyInfo = assemblyReplacement.Execute(_versionComment);
					_projectUpdateResults.Add(libraryID, assemblyReplacement.CompilationResults);
					// Holds null for a library that failed to build; getUpdatedLibrary returns
					// that null to scripts.
					_oldNewLibraryXRef.Add(libraryID, newLibraryAssemblyInfo);
				}
			}
		}

		private void updateScripts()
		{

			foreach (Element scriptElement in _dependentScripts)
			{
				var scriptID = Convert.ToInt64(scriptElement["ID"]);
				var updateReference = Convert.ToBoolean(scriptElement["update"]);
				var libraryIDs = scriptElement["libraries"];

				var assemblyReplacement = new AssemblyReplacement(_session, _replacedAssemblyID, _importedAssembly, scriptID);

				//library updates cannot fail but a SOA error will be sent to the client anyway as they would if a script got the new dll but didn't compile
				var librariesUpdated = false;
				if (libraryIDs != null)
				{
					// Empty entries are not removed here, so a trailing comma makes
					// Convert.ToInt64 throw.
					foreach (var librayIDString in libraryIDs.ToString().Split(new[] { ',' }))
					{
						var libraryID = Convert.ToInt64(librayIDString);
						var library = getUpdatedLibrary(libraryID);
						if (library != null)
						{
							assemblyReplacement.UpdateLibraryReference(libraryID, library);
						}
						else
						{
							// The flag records a library that failed to build. The script keeps
							// its old library reference.
							librariesUpdated = true;
						}
					}
				}

				if (updateReference)
				{
					assemblyReplacement.UpdateImportedAssemblyReference();
				}

				var newAssemblyVersion = assemblyReplacement.Execute(_versionComment);

				// The extra error is added only when compilation failed with errors and a library
				// had also failed. For other failures the text is built but never added.
				if (newAssemblyVersion == null && assemblyReplacement.CompilationResults.Errors != null &&
				    assemblyReplacement.CompilationResults.Errors.Count > 0)
				{
					//compiler will always find a way to compile if libraries changed so add in an error because 
					//we had to minimally change the script for the new assembly to build
					var unique = new CompilerError();
					unique.ErrorText = string.Format("Script not compiled.");
					if (librariesUpdated)
					{
						unique.ErrorText = string.Format("{0}  A library dependent on the imported assembly failed to build.", unique.ErrorText);
						assemblyReplacement.CompilationResults.Errors.Add(unique);
					}
				}

				_projectUpdateResults.Add(scriptID, assemblyReplacement.CompilationResults);
			}
		}

		private AssemblyInfo getUpdatedLibrary(long libraryID)
		{
			if (_oldNewLibraryXRef != null)
			{
				AssemblyInfo updatedLibrary;
				_oldNewLibraryXRef.TryGetValue(libraryID, out updatedLibrary);
				return updatedLibrary;
			}

			return null;
		}
	}
}
