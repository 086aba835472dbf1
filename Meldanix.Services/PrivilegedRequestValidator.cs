using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// Validates that a session has access to the privileges required by a request.
	/// </summary>
	internal class PrivilegedRequestValidator
	{
		private List<List<ClientPrivilege>> _lcp;
		private List<List<ConfigurationRight>> _lcr;
		private List<List<ServerProductCode>> _lspc;

		/// <summary>
		/// Constructs the validator.
		/// </summary>
		/// <param name="request">Request to validate.</param>
		public PrivilegedRequestValidator(Request request)
		{
			if (request == null)
			{
				throw new System.ArgumentNullException("request");
			}

			_lcp = RequiredPrivilegeUtility.GetRequiredClientPrivileges(request);
			_lcr = RequiredPrivilegeUtility.GetRequiredConfigurationRights(request);
			_lspc = RequiredPrivilegeUtility.GetRequiredLicenses(request);
		}

		/// <summary>
		/// Determines whether the request requires any privilege, right or license.
		/// </summary>
		public bool IsValidationRequired
		{
			get
			{
				return _lcp.HasItems() || _lcr.HasItems() || _lspc.HasItems();
			}
		}

		/// <summary>
		/// Determines whether the specified session has the required client privileges.
		/// </summary>
		/// <param name="session">Session to validate.</param>
		/// <returns>*True* if the session has the required privileges, *False* otherwise.</returns>
		public bool HasClientPrivileges(ISession session)
		{
			if (session == null)
			{
				throw new System.ArgumentNullException("session");
			}
			bool retVal = true;
			foreach (List<ClientPrivilege> lcp in _lcp)
			{
				retVal = false;
				foreach (ClientPrivilege cp in lcp)
				{
					if (session.HasPermission(cp))
					{
						retVal = true;
						break;
					}
				}
				if (!retVal)
				{
					Logger.ILogger.LogServiceProfile(Microsoft.Extensions.Logging.LogLevel.Information, "Cannot execute request without the following client privileges: '" + listToString(lcp) + "'");
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Determines whether the specified session has the required configuration rights.
		/// </summary>
		/// <param name="session">Session to validate.</param>
		/// <returns>*True* if the session has the required rights, *False* otherwise.</returns>
		public bool HasConfigurationRights(ISession session)
		{
			if (session == null)
			{
				throw new System.ArgumentNullException("session");
			}
			bool retVal = true;
			foreach (List<ConfigurationRight> lcr in _lcr)
			{
				retVal = false;
				foreach (ConfigurationRight cr in lcr)
				{
					if (session.HasPermission(cr))
					{
						retVal = true;
						break;
					}
				}
				if (!retVal)
				{
					Logger.ILogger.LogServiceProfile(Microsoft.Extensions.Logging.LogLevel.Information, "Cannot execute request without the following configuration rights: '" + listToString(lcr) + "'");
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Determines whether the specified session has the required product licenses.
		/// </summary>
		/// <param name="session">Session to validate.</param>
		/// <returns>*True* if the session has the required licenses, *False* otherwise.</returns>
		public bool HasProductLicenses(Session session)
		{
			if (session == null)
			{
				throw new System.ArgumentNullException("session");
			}

			bool retVal = true;
			if ( _lspc.HasItems() )
			{
				LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);

				foreach (List<ServerProductCode> lspc in _lspc)
				{
					retVal = false;
					foreach (ServerProductCode spc in lspc)
					{
						if ( lm.IsProductLicenseAccessible(session, spc) )
						{
							retVal = true;
							break;
						}
					}
					if (!retVal)
					{
						Logger.ILogger.LogServiceProfile(Microsoft.Extensions.Logging.LogLevel.Information, "Cannot execute request without the following product licenses: '" + listToString(lspc) + "'");
						break;
					}
				}
			}

			return retVal;
		}

		private string listToString<T>(List<T> list)
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (T element in list)
			{
				if (first)
				{
					sb.Append(element.ToString());
					first = false;
				}
				else
				{
					sb.AppendFormat(", {0}", element.ToString());
				}
			}
			return sb.ToString();
		}
	}
}
