/*
 * A mime type with its file type id and extension, plus a test against an HTTP Accept media type.
 */
using System.Net.Http.Headers;

namespace Meldanix.Core.FHIR
{
	public interface IMimeType
	{
		long ID { get; }
		string Name { get; }
		long FileTypeID { get; }
		string FileExtension { get; }
		bool MatchesMediaType(MediaTypeWithQualityHeaderValue mediaType);
	}
}
