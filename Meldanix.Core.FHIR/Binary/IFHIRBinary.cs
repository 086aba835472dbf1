/*
 * A binary resource's metadata, plus an asynchronous way to read its content as a stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Meldanix.Core.FHIR.Binary
{
	public interface IFHIRBinary
	{
		string ResourceIdentifier { get; }
		IMimeType MimeType { get; }
		DateTime LastUpdated { get; }
		long VersionId { get; }
		Task<Stream> GetStream();
	}
}
