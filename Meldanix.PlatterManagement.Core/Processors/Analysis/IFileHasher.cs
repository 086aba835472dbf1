using System;
using System.IO;

using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
	/// <summary>
	/// Hashes a file or file streams.
	/// </summary>
	internal interface IFileHasher : IDisposable
	{
		/// <summary>
		/// Hashes a stream.
		/// </summary>
		/// <param name="stream">Stream to hash</param>
		AnalysisInfo GetStreamHash(Stream stream);

		/// <summary>
		/// Hashes a file.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="type">Type of analysis</param>
		/// <param name="platterAccess">platter access of the file</param>
		/// <param name="state">The state of the file</param>
		/// <param name="fullFileResolvedPath">Resolved fullpath to the file</param>
		AnalysisInfo GetFileHash(IPMSessionContext context, AnalysisType type,
			IMountedPlatterAccess platterAccess, AnalysisFileState state, string fullFileResolvedPath);
	}
}
