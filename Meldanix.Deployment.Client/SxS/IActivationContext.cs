using System;

namespace Meldanix.Deployment.Client.SxS
{
    /// <summary>
    /// An IActivationContext is used to activate specific native Windows DLLs.
    /// We implement a version loader called ActivationContextHandler that allows
    ///  us to specify exactly which DLLs we want loaded.  This information is not 
    /// available to the standard C# loader. 
    /// </summary>
    public interface IActivationContext : IDisposable
    {
        /// <summary>
        /// Activate and Deactivate are paired calls. Dispose comes from IDisposable and releases
        /// the context.
        /// </summary>
        void Activate();
        void Deactivate();
    }
}
