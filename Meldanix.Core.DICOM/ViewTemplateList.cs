using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Summary description for ViewTemplateList.
    /// </summary>
    public class ViewTemplateList : DataObjectList<ViewTemplate>
    {

        public ViewTemplateList()
        {
        }
    }
}
