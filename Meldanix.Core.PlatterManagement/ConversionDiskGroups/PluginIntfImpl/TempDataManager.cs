/*
 * Tracks every temporary resource handed out or taken over during a conversion and releases them
 * all on Dispose. Files created through temp file storage, loose paths adopted via ManageTempFile
 * and streams registered via EnsureCleanupOfStream are kept in separate lists. Each list is
 * released by its own mechanism.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// Implementation of the <see cref="ITempDataManager"/> interface.
	/// </summary>
	internal class TempDataManager : ITempDataManager, IDisposable
	{
		private List<string> _looseTempFiles = new List<string>();
		private List<IF3TempFile> _onbaseTempFiles = new List<IF3TempFile>();
		private List<Stream> _streams = new List<Stream>();
		private IF3TempFileStorage _tempFileStorage;
		private IF3FileAccess _fileAccess;
		private ITPCFLogger _logger;

		internal TempDataManager(IF3TempFileStorage tempFileStorage, IF3FileAccess fileAccess, ITPCFLogger logger)
		{
			_tempFileStorage = tempFileStorage;
			_fileAccess = fileAccess;
			_logger = logger;
		}

		#region ITempDataManager Members

		public virtual void Dispose()
		{
			foreach (IF3TempFile file in _onbaseTempFiles)
			{
				// Each item is released in its own try block, so one failure is logged and the
				// remaining items are still cleaned up.
				try
				{
					_logger.LogInformation($"Deleting temp file {file.FilePath}");
					file.Dispose();
				}
				catch (Exception ex)
				{
					_logger.LogError($"Error deleting temp file: {ex.Message}");
				}
			}
			// Clearing each list after its pass means a second Dispose call finds nothing left to
			// release.
			_onbaseTempFiles.Clear();

			foreach (string filepath in _looseTempFiles)
			{
				try
				{
					_logger.LogInformation($"Deleting temp file {filepath}");
					_fileAccess.DeleteFile(filepath);
				}
				catch (Exception ex)
				{
					_logger.LogError($"Error deleting temp file: {ex.Message}");
				}
			}
			_looseTempFiles.Clear();

			foreach (Stream stream in _streams)
			{
				try
				{
					stream.Dispose();
				}
				catch (Exception ex)
				{
					_logger.LogError($"Error closing stream: {ex.Message}");
				}
			}
			_streams.Clear();
		}

		public virtual FileContent GetTempFile(string extension)
		{
			// A null or empty extension becomes tmp, and a single leading dot is removed, so .pdf
			// becomes pdf while ..pdf becomes .pdf.
			if (String.IsNullOrEmpty(extension))
			{
				extension = "tmp";
			}
			else if (extension.StartsWith("."))
			{
				extension = extension.Substring(1);
			}

			IF3TempFile file = _tempFileStorage.CreateNewTempFile(extension);
			_onbaseTempFiles.Add(file);
			_logger.LogInformation($"Created temp file {file.FilePath}");
			return new FileContent(file.FilePath, true);
		}

		/// <summary>
		/// Only the path is recorded here; the file is deleted through the file access on Dispose,
		/// not through temp file storage.
		/// </summary>
		public virtual void ManageTempFile(string filepath)
		{
			_looseTempFiles.Add(filepath);
			_logger.LogInformation($"Taking ownership of temp file {filepath}");
		}

		public virtual MemoryContent EnsureCleanupOfStream(Stream stream)
		{
			_streams.Add(stream);
			return new MemoryContent(stream);
		}
		#endregion
	}
}
