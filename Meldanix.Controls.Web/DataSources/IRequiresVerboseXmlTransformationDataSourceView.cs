/*
 * Defines a hook for data source views to transform verbose XML text.
 */
namespace Meldanix.Controls.Web.DataSources
{
    public interface IRequiresVerboseXmlTransformationDataSourceView
    {
        string TransformVerboseXml(string xml);
    }
}
