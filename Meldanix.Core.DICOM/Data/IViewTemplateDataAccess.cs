/*
 * Reads the full list of DICOM view templates in one call.
 */
namespace Meldanix.Core.DICOM.Data
{
    public interface IViewTemplateDataAccess
    {
        ViewTemplateList GetViewTemplates();
    }
}
