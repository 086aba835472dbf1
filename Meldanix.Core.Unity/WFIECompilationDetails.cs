/*
 * Supplies compilation inputs for a given project version: the language comes from the project
 * loaded by the version's ID, while references and source code are read from the version on first
 * access and cached.
 */
using Meldanix.Unity.Common;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Unity
{
	public class WFIECompilationDetails : CompilationDetailsBase 
	{
		private readonly Project _project;
		private readonly ProjectVersion _projectVersion; 
		private IList<AssemblyInfo> _references; 
		private string[] _sourceFileCode; 
		private IEnumerable<SourceInfo> _sourceFiles;

		internal override ScriptLanguage Language { get { return _project.Language; } }
		internal override IList<AssemblyInfo> References
		{
			get
			{
				if (_references == null)
				{
					// _projectVersion is never null here, because the base constructor already
					// read projectVersion.ID.
					_references = _projectVersion.GetReferences();
				}
				return _references;
			}
		}
		internal override string[] SourceFileCode
		{
			get
			{
				// SourceFiles returns a new list on each read; the code array is built once, in
				// source order, and then reused.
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

		internal IList<SourceInfo> SourceFiles
		{
			get
			{
				// Fetch lazy loaded reference only when needed.
				if (_sourceFiles == null
					&& _projectVersion != null)
				{
					_sourceFiles = _projectVersion.GetSourceFiles();
				}
				return _sourceFiles?.ToList();
			}
		}

		public WFIECompilationDetails(Session session, ProjectVersion projectVersion)
			: base(session, projectVersion) 
		{
			_project = Project.FromID(session, projectVersion.ID);
			_projectVersion = projectVersion; 
		}
	}
}
