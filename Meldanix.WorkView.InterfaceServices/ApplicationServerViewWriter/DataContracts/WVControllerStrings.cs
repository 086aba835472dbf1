/*
 * Exposes the controller's prompt texts as read-only properties. Each getter calls
 * Strings.GetString with a fixed resource key on every read, so nothing is stored in the object.
 */
using System.Xml.Serialization;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.Localization;
using Newtonsoft.Json;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class WVControllerStrings : DataContractBase
	{
		#region Public Properties

		public string strRcConfirm
		{
            get { return Strings.GetString("STR_RC_CONFIRM"); }
		}
		public string strRcCancel
		{
            get { return Strings.GetString("STR_RC_CANCEL"); }
		}
		public string strRcConfirmDeleteObject
		{
            get { return Strings.GetString("STR_RC_CONFIRMDELETEOBJECT"); }
		}
		public string strRcConfirmDeleteObjects
		{
            get { return Strings.GetString("STR_RC_CONFIRMDELETEOBJECTS"); }
		}
		public string strRcWvDependentDeleteAlert
		{
            get { return Strings.GetString("STR_RC_WV_DEPENDENT_DELETE_ALERT"); }
		}
		public string strRcWvDependentDeletesAlert
		{
            get { return Strings.GetString("STR_RC_WV_DEPENDENT_DELETES_ALERT"); }
		}
		public string strRcDetachRelationshipConfirm
		{
            get { return Strings.GetString("STR_RC_WV_DETACH_RELATIONSHIP_CONFIRM"); }
		}
		/// <summary>
		/// Uses a different key from strRcConfirmDeleteObject, so the two properties can return
		/// different text.
		/// </summary>
		public string strRcWVConfirmDeleteObject
		{
            get { return Strings.GetString("STR_RC_WV_CONFIRM_DELETE_OBJECT"); }
		}
		/// <summary>
		/// Uses the same key as strRcConfirmDeleteObject, so both properties always return the same
		/// text.
		/// </summary>
		public string strRcWVOldConfirmDeleteObject
		{
            get { return Strings.GetString("STR_RC_CONFIRMDELETEOBJECT"); }
		}
		#endregion
	}
}
