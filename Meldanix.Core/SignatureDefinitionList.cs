using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a list of SignatureDefinitions
	/// </summary>
	public class SignatureDefinitionList : DataObjectList<SignatureDefinitions>
	{
	}
}
