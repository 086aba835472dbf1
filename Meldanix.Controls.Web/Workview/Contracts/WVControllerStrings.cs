/*
 * Gathers localized prompt texts for the client controller. Each property looks up its resource
 * key through Strings.GetString on every read. Serializing this object therefore sends the current
 * text for each key under the property's name. Nothing is cached, so every serialization repeats
 * all nine lookups.
 */
using Meldanix.Localization;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class WVControllerStrings : DataContractBase
    {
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

        public string strRcWVConfirmDeleteObject
        {
            get { return Strings.GetString("STR_RC_WV_CONFIRM_DELETE_OBJECT"); }
        }

        public string strRcWVOldConfirmDeleteObject
        {
            // Uses the same key as strRcConfirmDeleteObject, so both properties always carry
            // identical text.
            get { return Strings.GetString("STR_RC_CONFIRMDELETEOBJECT"); }
        }
    }
}
