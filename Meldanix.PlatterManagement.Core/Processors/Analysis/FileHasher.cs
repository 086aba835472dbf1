using System;
using System.IO;
using System.Security.Cryptography;

using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
	/// <summary>
	/// Hashes files and streams with one SHA-256 instance, which is why a hasher is kept per
	/// thread and disposed with it.
	/// </summary>
	internal class FileHasher : IFileHasher
	{
		private readonly HashAlgorithm _hash = SHA256.Create();

		/// <summary>
		/// The checksum types name no algorithm besides NONE, so every hasher uses SHA-256.
		/// </summary>
		public FileHasher(AnalysisChecksumType checksumType)
		{
		}

		public AnalysisInfo GetStreamHash(Stream stream)
		{
			byte[] hash = _hash.ComputeHash(stream);
			return new AnalysisInfo(stream.Length, hash);
		}

		public AnalysisInfo GetFileHash(IPMSessionContext context, AnalysisType type,
			IMountedPlatterAccess platterAccess, AnalysisFileState state, string fullFileResolvedPath)
		{
			// Existence and size analyses compare the sizes alone.
			if (type == AnalysisType.NONE || type == AnalysisType.ExistenceOnly || type == AnalysisType.FILESIZE)
			{
				return new AnalysisInfo(context.Factory.GetFileAccessImpl().GetFileSize(context.Logger, fullFileResolvedPath));
			}
			using (Stream stream = context.Factory.GetFileAccessImpl().OpenFileReadStream(context, fullFileResolvedPath, 0, -1, true, false))
			{
				return GetStreamHash(stream);
			}
		}

		public void Dispose()
		{
			_hash.Dispose();
		}
	}
}
