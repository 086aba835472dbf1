/*
 * Supplies compilation inputs for a given project version, loading its references and copying each
 * source file's code, in list order, once at construction.
 */
using Meldanix.Unity.Common;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
	public class ProjectCompilationDetails : CompilationDetailsBase
	{
		private Project _project; 
		private string[] _sourceFileCode;
		private IList<AssemblyInfo> _references;

		/// <summary>
		/// Language comes from the project object, not the version.
		/// </summary>
		internal override ScriptLanguage Language { get { return _project.Language; } }
		internal override IList<AssemblyInfo> References { get { return _references; } }
		internal override string[] SourceFileCode { get { return _sourceFileCode; } }

		internal ProjectCompilationDetails(Session session, Project project, 
			ProjectVersion projectVersion,
			IList<SourceInfo> sourceInfoList)
			: base(session, projectVersion) 
		{
			_project = project; 
			_references = projectVersion.GetReferences();

			// An empty list yields an empty, non-null array.
			var count = sourceInfoList.Count;
			_sourceFileCode = new string[count];
			for (int i = 0; i < count; i++)
			{
				_sourceFileCode[i] = sourceInfoList[i].Code;
			}
		}
	}
}
