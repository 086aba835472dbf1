namespace Meldanix.ReportingDashboards.Providers
{
    using System;
    using System.Collections.Generic;

    using Meldanix.ReportingDashboards.QueryEngines;

    /// <summary>
    /// Defines a service to retrieve IQueryEngines from the installed implementers.
    /// </summary>
    public interface IQueryEngineProvider
    {
        /// <summary>
        /// Retrieve an IQueryEngine from the installed implementers given the ID.
        /// </summary>
        /// <param name="id">The ID to retrieve.</param>
        /// <returns>
        /// IQueryEngine
        /// Null if the GUID does not map to a installed IQueryEngine.
        /// </returns>
        /// <exception cref="ArgumentException">If a GUID conflict is found while retrieving the specified IQueryEngine.
        /// Please ensure all managed GUIDs are unique for those who implement the IQueryEngine interface.</exception>
        IQueryEngine Get(Guid id);

        /// <summary>
        /// Unlike Get, this takes a session, so the result can depend on the caller.
        /// </summary>
        IQueryEngine Find(ISession session, Guid id);

        /// <summary>
        /// Retrieve all installed implementers of IQueryEngine.
        /// </summary>
        /// <returns>IEnumerable&lt;IQueryEngine&gt;</returns>
        IEnumerable<IQueryEngine> GetAll();
    }
}
