/*
 * Wraps a FenteLor.amlayout row, exposing only its layout id and the portlet id, both read and
 * written straight on the row.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaManagerLayout : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.amlayout>
    {
        public long ID
        {
            get { return dataObject.amlayoutnum; }
            set { dataObject.amlayoutnum = value; }
        }

        public long PortletID
        {
            get { return dataObject.portletnum; }
            set { dataObject.portletnum = value; }
        }

        public AgendaManagerLayout()
        {
        }
    }
}
