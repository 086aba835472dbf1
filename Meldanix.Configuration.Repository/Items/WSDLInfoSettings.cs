/*
 * Builds a read-only snapshot of a WVWSDLInfo's web-service settings when it is constructed.
 * Authentication, custom endpoint and request timeout are each resolved separately by walking up
 * the BaseConfiguration chain from the given info, and the remaining values are read directly from
 * that info. TryGetPlainTextPassword resolves the authentication source again on each call instead
 * of keeping the password.
 */
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
	public class WSDLInfoSettings
	{
		private WVWSDLInfo _wsdlInfo;

		public string WSDLLocation { get; private set; }
		public string WSDLUserName { get; private set; }
		public string WSDLPassword { get; private set; }
		public long MetadataProtocol { get; private set; }
		public string CustomEndPoint { get; private set; }
		public long? RequestTimeOut { get; private set; }
		public bool UseAuthentication { get; private set; }
		public bool UseCustomEndPoint { get; private set; }
		public string SelectedContract { get; private set; }
		public string SelectedMethod { get; private set; }
		public string SelectedEndPoint { get; private set; }
		public long MaxReceivedMessageSize { get; private set; }

		public WSDLInfoSettings(WVWSDLInfo infoToGetSettingsFor)
		{
			_wsdlInfo = infoToGetSettingsFor;

			// Each setup call resolves its own group on its own, so one info can take
			// authentication from a base while keeping its own endpoint settings.
			setupAuthenticationProperties();
			setupEndpointProperties();
			setupRequestTimeOut();

			// The location prefers ServiceLocationInfo.WsdlLocation when that object exists and
			// otherwise falls back to ServiceLocation.
			if (_wsdlInfo.ServiceLocationInfo != null)
			{
				WSDLLocation = _wsdlInfo.ServiceLocationInfo.WsdlLocation;
			}
			else
			{
				WSDLLocation = _wsdlInfo.ServiceLocation;
			}
			MetadataProtocol = _wsdlInfo.MetadataProtocol;
			SelectedContract = _wsdlInfo.SelectedContract;
			SelectedMethod = _wsdlInfo.SelectedMethod;
			SelectedEndPoint = _wsdlInfo.SelectedEndPoint;
			MaxReceivedMessageSize = _wsdlInfo.ResolvedMaxReceivedMessageSize;
		}

		/// <summary>
		/// Reads the password from the same info level that supplied WSDLUserName, so user name and
		/// password always come from one configuration.
		/// </summary>
		public bool TryGetPlainTextPassword(out string password)
		{
			return getAuthenticationInfo().TryGetPlainTextPassword(out password);
		}

		private void setupAuthenticationProperties()
		{
			WVWSDLInfo authenticationInfo = getAuthenticationInfo();
			UseAuthentication = authenticationInfo.UseAuthentication;
			WSDLUserName = authenticationInfo.WSDLUserName;
		}

		private WVWSDLInfo getAuthenticationInfo()
		{
			WVWSDLInfo currentInfo = _wsdlInfo;
			// The walk stops at the first info that overrides authentication, or at the root. For
			// a chain A→B→C where only B overrides, the result is B; if none override, it is C.
			while (currentInfo.BaseConfiguration != null && !currentInfo.OverrideBaseAuthenticationSettings)
			{
				currentInfo = currentInfo.BaseConfiguration;
			}
			return currentInfo;
		}

		private void setupEndpointProperties()
		{
			WVWSDLInfo currentInfo = _wsdlInfo;
			while (currentInfo.BaseConfiguration != null && !currentInfo.OverrideBaseCustomEndPointSettings)
			{
				currentInfo = currentInfo.BaseConfiguration;
			}
			UseCustomEndPoint = currentInfo.UseCustomEndPoint;
			CustomEndPoint = currentInfo.CustomEndPoint;
		}

		private void setupRequestTimeOut()
		{
			WVWSDLInfo currentInfo = _wsdlInfo;
			while (currentInfo.BaseConfiguration != null && !currentInfo.OverrideBaseRequestTimeOutSettings)
			{
				currentInfo = currentInfo.BaseConfiguration;
			}

			// When the resolved info has UseRequestTimeOut off, RequestTimeOut is null even if
			// that info holds a timeout value.
			if (currentInfo.UseRequestTimeOut)
			{
				RequestTimeOut = currentInfo.RequestTimeOut;
			}
			else
			{
				RequestTimeOut = null;
			}
		}
	}
}
