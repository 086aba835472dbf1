/*
 * Opens view template data access for a named data source.
 */
namespace Meldanix.Core.DICOM.Data
{
    public interface IViewTemplateDataAccessFactory
    {
        IViewTemplateDataAccess Create(string dataSource);
    }
}
