namespace Meldanix.ContentComposer
{
	public interface ICoreAbsEISSerializationRule
	{
		long OperationID { get; }

		ICoreAbsEISGatewayOperation Operation { get; }

		/// <summary>
		/// The message format, as a number.
		/// </summary>
		long Format { get; }
	}
}
