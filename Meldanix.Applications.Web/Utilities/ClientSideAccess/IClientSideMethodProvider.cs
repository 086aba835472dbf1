using System.Linq;
using System.Web;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess
{
    /// <summary>
    /// All classes that want to expose public methods to be called from JavaScript
    /// should implement this interface.
    /// </summary>
    public interface IClientSideMethodProvider
    {
        /// <summary>
        /// The HTTP request and response of the call, plus the object whose methods are exposed.
        /// </summary>
        HttpRequest Request { get; }
        HttpResponse Response { get; }
        object Owner { get; }
    }
}
