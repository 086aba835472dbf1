using Meldanix.Data.Legacy;

namespace Meldanix.Core.Signatures
{
	/// <summary>
	/// A list of signature image locations.
	/// </summary>
	public class SignatureImageLocationsList : DataObjectList<SignatureImageLocations>
	{
	}
}
