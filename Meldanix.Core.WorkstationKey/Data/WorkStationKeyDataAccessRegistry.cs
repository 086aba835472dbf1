using System;

namespace Meldanix.Core.WorkstationKey.Data
{
    /// <summary>
    /// Manages the interfaces relevant to the data access for workstation public keys. 
    /// </summary>
    public class WorkStationKeyDataAccessRegistry
    {
        /// <summary>
        /// The instance of <see cref="WorkStationKeyDataAccessRegistry"/> currently initialized.
        /// </summary>
        public static WorkStationKeyDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationKeyDataAccessRegistry"/> class.
        /// </summary>
        private WorkStationKeyDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the IWorkStationKeyDataAccessFactory to be used with all future calls to the WorkStationKey library.
        /// </summary>
        /// <param name="factory">A concrete IWorkStationKeyDataAccessFactory object to get IWorkStationKeyDataAccess objects from</param>
        public void InitializeFactory(IWorkStationKeyDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IWorkStationKeyDataAccessFactory GetService()
        {
            return _factory ?? new WorkStationKeyDataAccessFactory();
        }

        private static Lazy<WorkStationKeyDataAccessRegistry> _instance = new Lazy<WorkStationKeyDataAccessRegistry>(() => new WorkStationKeyDataAccessRegistry());

        private IWorkStationKeyDataAccessFactory _factory = null;
    }
}
