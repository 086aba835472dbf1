/*
 * Lists four signed-by choices with explicit values zero through three.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
	public enum SignedByEnum
	{
		User = 0,
		Group = 1,
		KeyType = 2,
		Prop = 3
	}
}
