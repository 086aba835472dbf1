using System;
using Meldanix.Common;
using Meldanix.Security;
using Meldanix.Core.FHIR;
namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a provider for an implementation of <see cref="IFHIREventlogProvider"/>.
    /// </summary>
    public sealed class FHIREventlogProvider : IFHIREventlogProvider
    {
        /// <summary>
        /// Represents a data source. This data source is intended for creating
        /// a data sourece specific to a MRN or ECMCore data source.
        /// </summary>
        private readonly IDataSource _dataSource;

        /// <summary>
        /// Represents the core session provider.
        /// </summary>
        private readonly ICoreSessionProvider _coreSessionProvider;


        /// <summary>
        /// The user identifier.
        /// </summary>
        private readonly Lazy<long> _userId;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIREventlogProvider"/> class.
        /// </summary>
        /// <param name="sessionProvider">
        /// Represents the session provider</param>
        /// <param name="dataSource">
        /// The data source for obtaining session and user identification.
        /// </param>
        public FHIREventlogProvider(ICoreSessionProvider sessionProvider, IDataSource dataSource)
        {
            // Both dependencies are checked at construction, so a null never reaches the lazily
            // run session lookup later.
            Guard.VerifyArgumentNotNull(sessionProvider, nameof(sessionProvider));
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));

            _dataSource = dataSource;
            _coreSessionProvider = sessionProvider;

           
            // The session is not touched at construction time. It is read the first time UserId is
            // accessed, and that value is then reused for the life of the provider, so a session
            // change afterwards is not reflected.
            _userId = new Lazy<long>(() => _coreSessionProvider.GetSession().User.ID);
        }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public long UserId => _userId.Value;


        /// <summary>
        /// Logs the FHIR event.
        /// </summary>
        public void LogFHIREvent(FHIREventLog.EventLogBuilder builder)
        {
            // This event is only a carrier used to reach the instance method; LogFHIREvent builds
            // and inserts its own event from the same builder.
            var @event = new FHIREventLog(builder);
            // A failure in the insert is not caught here, so it passes straight to the caller.
            @event.LogFHIREvent(_dataSource, builder);
        }
    }
}
