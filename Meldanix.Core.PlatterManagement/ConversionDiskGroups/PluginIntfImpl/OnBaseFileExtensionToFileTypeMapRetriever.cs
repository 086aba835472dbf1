/*
 * Reduces the data source's extension-to-file-type-and-MIME map to a plain map from extension to
 * file type ID.
 */
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	internal static class OnBaseFileExtensionToFileTypeMapRetriever
	{
		internal static Dictionary<string, long> GetFileExtensionToFileTypeMap(string dataSourceName)
		{
			Dictionary<string, Common.Core.ExtensionToFileTypeMimeType> fileExtToTypeMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(dataSourceName);

			// Created with the default comparer, so key matching is case-sensitive whatever
			// comparer the source map uses.
			Dictionary<string, long> convertedMap = new Dictionary<string, long>();
			convertedMap.AddRange(fileExtToTypeMap.Select(pair => new KeyValuePair<string, long>(pair.Key, pair.Value.FileTypeID)));
			return convertedMap;
		}
	}
}
