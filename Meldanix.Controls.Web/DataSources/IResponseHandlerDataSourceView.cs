/*
 * Defines a hook letting a data source view handle a service response.
 */
using Meldanix.Types;

namespace Meldanix.Controls.Web.DataSources
{
    public interface IResponseHandlerDataSourceView
    {
        void HandleResponse(Response response);
    }
}
