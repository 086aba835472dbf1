namespace Meldanix.ContentComposer
{
	public interface ICoreAbsEISGatewayOperation
	{
		/// <summary>
		/// The operation's object type (an EISCategory), as a number.
		/// </summary>
		long ObjectType { get; }
	}
}
