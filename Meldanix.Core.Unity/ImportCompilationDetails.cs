/*
 * Holds the inputs for compiling imported code: a project row, a version, source text collected
 * through AppendSourceText, and references built from in-memory assembly rows.
 */
using FenteLor;
using Meldanix.Unity.Common;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.Unity
{
	public class ImportCompilationDetails : CompilationDetailsBase
	{
		private List<AssemblyInfo> _references = new List<AssemblyInfo>();
		private StringBuilder _sourceFileCode = new StringBuilder();
		private unityprojectinfo _unityprojectinfo;

		internal override ScriptLanguage Language
		{
			get { 
				return (ScriptLanguage)checked((int)(_unityprojectinfo.projectlanguage));
			}
		}
		internal override IList<AssemblyInfo> References
		{
			get { 
				return _references;
			}
		}
		internal override string[] SourceFileCode
		{
			get { 
				// All appended text is joined without separators into one source string, so
				// appending "a" then "b" yields the single entry "ab".
				return new string[] { _sourceFileCode.ToString() };
			}
		}

		public ImportCompilationDetails(Session session, unityprojectinfo unityprojectinfo, long version)
			: base(session, unityprojectinfo.unityprojectnum) 
		{
			_unityprojectinfo = unityprojectinfo;
			Version = version; 
		}

		public void AppendSourceText(string sourceText) 
		{
			_sourceFileCode.Append(sourceText);
		}

		public void AddReference(unityassemblyinfo unityassemblyinfo, List<unityassemblydata> unityassemblydata)
		{
			// ImportedAssemblyInfo keeps the given rows, so the compiler later reads these
			// fragments from memory instead of the database.
			var assemblyInfo = new ImportedAssemblyInfo(unityassemblyinfo, unityassemblydata);
			_references.Add(assemblyInfo);
		}
	}
}
