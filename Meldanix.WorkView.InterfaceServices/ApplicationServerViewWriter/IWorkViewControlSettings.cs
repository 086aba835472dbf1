using System.ComponentModel.DataAnnotations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Shared settings contract; the screen settings extend it.
    /// </summary>
    public interface IWorkViewControlSettings
    {
        /// <summary>
        /// An ISession.
        /// </summary>
        ISession Session { get; set; }

        /// <summary>
        /// IClass object.
        /// </summary>
        IClass wvClass { get; set; }

        /// <summary>
        /// IScreen object.
        /// </summary>
        IScreen Screen { get; set; }

        /// <summary>
        /// IObject object.
        /// </summary>
        IObject wvObject { get; set; }

        /// <summary>
        /// Debugging flag.
        /// </summary>
        bool Debugging { get; set; }

        /// <summary>
        /// HTTP root path of the AppServer.
        /// </summary>
        string HttpServiceRoot { get; set; }
    }
}
