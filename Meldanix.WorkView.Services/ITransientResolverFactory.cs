using Meldanix.Data.Legacy;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Factory for transient resolvers that are built per session and class.
    /// </summary>
    public interface ITransientResolverFactory
    {
        /// <summary>
        /// Creates the transient resolver.
        /// </summary>
        /// <param name="session">The <see cref="ISession"/> to use for creating the resolver.</param>
        /// <param name="wvClass">The <see cref="IClass"/> to use for creating the resolver.</param>
        /// <param name="gdoList">The <see cref="GenericDataObjectList"/> to use in order to create the resolver. 
        /// Passing in <see langword="null"/> will send a no-constraint query to the database and use the results for the initialization of the resolver.</param>
        /// <returns>A <see cref="ITransientResolver"/> with the source data populated.</returns>
        ITransientResolver CreateTransientResolver(ISession session, IClass wvClass,
            GenericDataObjectList gdoList = null);
    }
}
