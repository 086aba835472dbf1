
/*
 * Contract for opening a connection with different authentication property types; every call
 * returns IApplicationOptions, and the single sign-on call also takes a domain string.
 */
namespace Meldanix.Unity.Services
{
	internal interface IConnectServiceAccess
	{
		IApplicationOptions Connect(OnBaseAuthenticationProperties Properties);

		IApplicationOptions Connect(AccessTokenAuthenticationProperties Properties);

		IApplicationOptions ConnectDisconnectedMode(OnBaseAuthenticationProperties Properties);

		IApplicationOptions ConnectNT(DomainAuthenticationProperties Properties);

		IApplicationOptions ConnectSSO(SingleSignOnAuthenticationProperties Properties, string Domain);

		IApplicationOptions VerifyLicenseAndGetSystemProperties(SessionIDAuthenticationProperties Properties);
	}
}
