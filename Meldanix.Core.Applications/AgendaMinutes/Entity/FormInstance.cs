using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// The link of an item to a Unity form revision (an ufforminstance row), as the agenda item
    /// type entity saves it for the items of a type that takes a form.
    /// </summary>
    public class FormInstance : AmModelBase
    {
        public override string TableName
        {
            get { return "ufforminstance"; }
        }

        public long ItemID
        {
            get { return BackingElement.GetRequestProperty("itemnum", 0L); }
            set { BackingElement.SetProperty("itemnum", value); }
        }

        public long FormID
        {
            get { return BackingElement.GetRequestProperty("ufformnum", 0L); }
            set { BackingElement.SetProperty("ufformnum", value); }
        }

        public long RevisionID
        {
            get { return BackingElement.GetRequestProperty("formrevnum", 0L); }
            set { BackingElement.SetProperty("formrevnum", value); }
        }

        public long InstanceType
        {
            get { return BackingElement.GetRequestProperty("ufinstancetype", 0L); }
            set { BackingElement.SetProperty("ufinstancetype", value); }
        }

        public long ItemType
        {
            get { return BackingElement.GetRequestProperty("ufitemtype", 0L); }
            set { BackingElement.SetProperty("ufitemtype", value); }
        }
    }
}
