/*
 * Maps a display-type name to a DisplayType value for callers that have only the name and a file
 * type id. It runs the same chain of checks that FileTypeDataObject.DisplayType runs on its own
 * fields.
 */
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common;
using FileTypeDataObject = Meldanix.Disconnected.Core.FileTypeDataObject;

namespace Meldanix.Disconnected.Core
{
	internal static class FileTypeUtilities
	{
		public static DisplayType GetFileTypeDisplayType(string unityDisplayTypeString, long fileTypeID )
		{
			// Matching is exact and case-sensitive, and null or unlisted names fall through to
			// Unknown. "Office" and "OLE" both give OfficeDisplayType. The PDF branch also fires
			// on the file type id alone, but only after the earlier names fail: ("Image", PDF id)
			// gives ImageDisplayType, while ("", PDF id) gives PDF.
			if( unityDisplayTypeString == "Image" )
				return DisplayType.ImageDisplayType;
			else if( unityDisplayTypeString == "EForm" )
				return DisplayType.EForm;
			else if( unityDisplayTypeString == "UnityForm" )
				return DisplayType.UnityForm;
			else if( unityDisplayTypeString == "Media" )
				return DisplayType.Media;
			else if( unityDisplayTypeString == "Office" )
				return DisplayType.OfficeDisplayType;
			else if( unityDisplayTypeString == "OLE" )
				return DisplayType.OfficeDisplayType;
			else if( unityDisplayTypeString == "PDF"
				|| fileTypeID == ( long ) FileTypes.PDF )
				return DisplayType.PDF;
			else if( unityDisplayTypeString == "PhysicalRecord" )
				return DisplayType.PhysicalRecord;
			else if( unityDisplayTypeString == "Custom" )
				return DisplayType.Custom;
			else if( unityDisplayTypeString == "ZippedHtmlArchive" )
				return DisplayType.ZippedHtmlArchive;
			else
				return DisplayType.Unknown;
			
		}
	}
}
