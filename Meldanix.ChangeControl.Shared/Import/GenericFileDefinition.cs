/*
 * Finds, checks and copies the files that package rows point to. Each row of an instance is paired
 * with the file path columns the package records for it. A pair whose package path is empty
 * becomes an InvalidFile when the row's column still holds a value. A pair with a package path
 * becomes an ExternalFile whose destination lies under the file directory, in a folder per row
 * base id. TransferFiles copies those files and the rows' loose files, and logs each failure as
 * fatal without stopping the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Import
{
	public sealed class GenericFileDefinition : IFileDefinition
	{
		private readonly IMigrationLogger _logger;
		private readonly string _fileDirectory;

		public GenericFileDefinition(IMigrationLogger logger, string fileDirectory)
		{
			_logger = logger;
			_fileDirectory = fileDirectory;
		}

		public IEnumerable<InvalidFile> GetInvalidFiles(TypeInstance instance, IPackageItemView package)
		{
			return instance.GetAllPackageObjects()
				.SelectMany(row => package.GetFilePathsForRow(row.Data.ObjectGuid),
					(row, filePathColumn) => new {row, filePathColumn})
				.Where(a => StringUtils.IsNotNullOrEmpty(a.row.Data.GetColumnAsString(a.filePathColumn.Column)))
				.Select(a => new {a, tempFilePath = a.filePathColumn.FilePath})
				.Where(a => StringUtils.IsNullOrEmpty(a.tempFilePath))
				.Select(a => new InvalidFile(instance.BaseObjectGuid, a.a.row.Data.ObjectGuid));
		}

		public IEnumerable<ExternalFile> GetValidFiles(TypeInstance instance, IPackageItemView package)
		{
			// The row's column value is captured when this Select runs, but the closure calls
			// GetFullPathForRow again each time NewFilePath is read.
			return instance.GetAllPackageObjects().SelectMany(row => package.GetFilePathsForRow(row.Data.ObjectGuid),
					(row, filePathColumn) => new {row, filePathColumn})
				.Select(a => new {a, tempFilePath = a.filePathColumn.FilePath})
				.Where(a => StringUtils.IsNotNullOrEmpty(a.tempFilePath))
				.Select(a => new {a, currentFilePath = a.a.row.Data.GetColumnAsString(a.a.filePathColumn.Column)})
				.Select(a => new ExternalFile(
					a.a.tempFilePath,
					() => GetFullPathForRow(a.currentFilePath, a.a.a.row),
					a.a.a.filePathColumn.Column,
					a.a.a.row.GlobalId));
		}

		public string GetFullPathForRow(string fileName, PackageRow row)
		{
			// Only the file name of the stored value is kept, so dir/a.txt for base id 7 maps to
			// the file directory, then folder 7, then a.txt.
			var name = Path.GetFileName(fileName);
			return Path.Combine(_fileDirectory, row.BaseId.ToString(), name);
		}

		public void TransferFiles(TypeInstance instance, IPackageItemView package)
		{
			var rowPaths = GetValidFiles(instance, package)
				.Select(file => Tuple.Create(file.CurrentFilePath, file.NewFilePath));

			var looseFilePaths = instance.GetAllPackageObjects()
				.SelectMany(row => row.LooseFiles, (row, looseFile) => new {row, looseFile})
				.SelectMany(a => MaybeExtensions.TryExecute<string>(a.looseFile.TryGetDestination),
					(a, destination) => Tuple.Create(a.looseFile.FilePath, destination));

			foreach (var files in rowPaths.Concat(looseFilePaths))
			{
				try
				{
					// A copy refused because the destination lies outside the file directory is
					// reported only when no file exists at that destination.
					if (!FileExtensions.SecureFileTransfer(files.Item1, files.Item2, _fileDirectory)
						&& !File.Exists(files.Item2))
					{
						_logger.LogEvent(
							new ItemSpecificInvalidPath(instance.GetNameInstance(), instance.BusinessObjectDefinitionType,
								instance.BaseObjectGuid,
								ItemSpecificInvalidPath.ErrorSubType.Path, files.Item2), EventSeverity.Fatal);
					}
				}
				catch (Exception e)
				{
					_logger.LogEvent(e, new ItemSpecificInvalidPath(instance.GetNameInstance(),
						instance.BusinessObjectDefinitionType, instance.BaseObjectGuid,
						ItemSpecificInvalidPath.ErrorSubType.Unknown, files.Item2), EventSeverity.Fatal);
				}
			}
		}
	}
}
