namespace Meldanix.Public
{
	/// <summary>
	/// A service client that compresses its requests and responses.
	/// </summary>
	public interface IOptimizedStandardSoapServiceClient : IStandardSoapServiceClient
	{
	}
}
