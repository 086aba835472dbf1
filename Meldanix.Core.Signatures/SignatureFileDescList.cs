using Meldanix.Data.Legacy;

namespace Meldanix.Core.Signatures
{
	/// <summary>
	/// A list of signature file descriptions.
	/// </summary>
	public class SignatureFileDescList : DataObjectList<SignatureFileDesc>
	{
	}
}
