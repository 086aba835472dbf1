/*
 * Supplies compilation inputs for a project's current version and exposes details of its
 * unpublished version, loading each piece from the project on first access and caching it. The
 * project is looked up among those the session can edit. Current-version members go through
 * CurrentVersion, while the unpublished members all call PopulateUnpublishedVersion, which fetches
 * once. SourceFileCode is built from SourceFiles, which in turn depends on CurrentVersion.
 */
using Meldanix.Unity.Common;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Unity
{
	internal class ReplaceAssemblyCompilationDetails : CompilationDetailsBase
	{
		private readonly Project _project;
		private bool _retrievedUnpublishedVersion;

		private ProjectVersion _currentVersion;
		private IList<AssemblyInfo> _references;
		private IEnumerable<SourceInfo> _sourceFiles;
		private Handler _scriptHandler;

		private AssemblyInfo _currentVersionAssembly;

		private bool _hasUnpublishedVersion = false;
		private IEnumerable<AssemblyInfo> _unpublishedVersionReferences;
		private IEnumerable<SourceInfo> _unpublishedVersionSourceFiles;
		private string _unpublishedVersionComments;
		private string[] _sourceFileCode;

		internal AssemblyInfo CurrentVersionAssembly 
		{
			get
			{
				// Caches only a found assembly's info; while CurrentVersion is null this returns
				// null.
				if (_currentVersionAssembly == null
					&& CurrentVersion != null)
				{
					_currentVersionAssembly = AssemblyInfo.FromID(Session, CurrentVersion.AssemblyID);
				}
				return _currentVersionAssembly; }
		}

		internal Project Project { get { return _project; } }

		internal override ScriptLanguage Language { get { return _project.Language; } }

		internal ProjectVersion CurrentVersion
		{
			get
			{
				// Fetch lazy loaded reference only when needed.
				if (_currentVersion == null)
				{
					_currentVersion = Project.GetCurrentVersion();
				}
				return _currentVersion;
			}
		}

		internal bool HasUnpublishedVersion
		{
			get
			{
				PopulateUnpublishedVersion();
				return _hasUnpublishedVersion;
			}
		}

		internal IEnumerable<AssemblyInfo> UnpublishedVersionReferences
		{
			get
			{
				PopulateUnpublishedVersion();
				return _unpublishedVersionReferences;
			}
		}

		internal IEnumerable<SourceInfo> UnpublishedVersionSourceFiles
		{
			get
			{
				PopulateUnpublishedVersion();
				return _unpublishedVersionSourceFiles;
			}
		}

		internal string UnpublishedVersionComments
		{
			get
			{
				PopulateUnpublishedVersion();
				return _unpublishedVersionComments;
			}
		}

		internal Handler ScriptHandler 
		{
			get
			{
				// Fetch lazy loaded reference only when needed.
				if (_scriptHandler == null
					&& CurrentVersion != null
					&& Project.Type == ProjectType.Scripting)
				{
					_scriptHandler = CurrentVersion.GetHandler();
				}
				return _scriptHandler;
			}
		}

		internal override IList<AssemblyInfo> References 
		{
			get
			{
				if (_references == null
					&& CurrentVersion != null)
				{
					// Like the other getters, this one checks CurrentVersion for null
					// before calling it.
					_references = CurrentVersion.GetReferences();
				}
				return _references;
			}
		}

		internal IList<SourceInfo> SourceFiles
		{
			get
			{
				// Fetch lazy loaded reference only when needed.
				if (_sourceFiles == null
					&& CurrentVersion != null)
				{
					_sourceFiles = CurrentVersion.GetSourceFiles();
				}
				// ToList gives each caller a new list, so adding or removing items does not change
				// the cached sequence.
				return _sourceFiles?.ToList();
			}
		}

		internal override string[] SourceFileCode
		{
			get
			{
				// Built once from the first non-null SourceFiles; the array keeps the order of the
				// source list.
				if (_sourceFileCode == null
					&& SourceFiles != null)
				{
					_sourceFileCode = new string[SourceFiles.Count];
					for (int i = 0; i < SourceFiles.Count; i++)
					{
						_sourceFileCode[i] = SourceFiles[i].Code;
					}
				}
				return _sourceFileCode;
			}
		}

		internal ReplaceAssemblyCompilationDetails(Session session, long projectID)
			: base(session, projectID)
		{
			// Get the project for which this set of compilation details was requested.
			_project = Project.GetProjectsForEdit(Session).FirstOrDefault(p => p.ID.Equals(ID));
		}

		internal void PopulateUnpublishedVersion()
		{
			if (!_retrievedUnpublishedVersion)
			{
				// The flag is set before the lookup, so a project without an unpublished version
				// is queried only once and HasUnpublishedVersion stays false.
				_retrievedUnpublishedVersion = true;
				var unpublishedVersion = Project.GetUnpublishedVersion();
				if (unpublishedVersion != null)
				{
					_hasUnpublishedVersion = true;

					_unpublishedVersionComments = unpublishedVersion.Comments;
					_unpublishedVersionReferences = unpublishedVersion.GetReferences();
					_unpublishedVersionSourceFiles = unpublishedVersion.GetSourceFiles();
					foreach (var sourceFile in _unpublishedVersionSourceFiles)
					{
						// Every unpublished source file is flagged as modified before any caller
						// reads it.
						sourceFile.Modified = true;
					}
				}
			}
		}
	}
}
