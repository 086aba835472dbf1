using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Web.Script.Serialization;

using Meldanix;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.Core.Configuration;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Retained for backwards compatablity. The object that was serialized as user
	/// information container and passed to session var wvUserInformation
	/// </summary>
	public struct UserInformationContainer
	{
		/// <summary>
		/// Gets the user name of this user as defined on the OnBase server.
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// The actual user name as it pertains to Windows security
		/// </summary>
		public string RealName { get; set; }

		/// <summary>
		/// Gets the users email address configured in OnBase.
		/// </summary>
		public string EmailAddress { get; set; }

		/// <summary>
		/// A comma seperated list of group names this user is a part of
		/// </summary>
		public List<string> UserGroups { get; set; }
	}
}
