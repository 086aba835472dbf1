namespace Meldanix.Public
{
	/// <summary>
	/// Client state carried with a request as a list of parameters.
	/// </summary>
	public interface IAuthenticationToken : ISupportCustomXmlFormat, IParameterized
	{
	}
}
