namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// Each LOBBroker adapter needs to implement this interface
    /// </summary>
    public interface IOperationSet   
    {
        /// <summary>
        /// Called first, with the data source and settings the adapter works against.
        /// </summary>
        void Initialize(IDataSource dataSource, ConfigSettings settings);

        /// <summary>
        /// Runs after Initialize, given the full operation set, so an adapter can refer to
        /// operations that other sets define.
        /// </summary>
        void PostInitializeOperations(LOBBrokerOperationDictionary allOperations);

        LOBBrokerOperationDictionary Operations { get; }

		/// <summary>
		/// Receives the request object for the operation described by opInfo.
		/// </summary>
		void LogOperation(IOperationContext opContext, LOBBrokerOperation opInfo, object requestObject);
    }
}


namespace Meldanix.Integrations.LOBBroker.Common
{
    //the following interface must be implemented
    //by any C# class that we can call from 
    //the LOBBroker

    /// <summary>
    /// This is what describes the .Net API for assembly operations
    /// </summary>
    public interface IdotNetInterface
    {

        // returns the type of class needed for the input argument of Execute method
        System.Type InputArgType { get; }

        // returns the type of class needed for the output argument
        System.Type OutArgType { get; }

        // actual execute method that does the work
        object Execute(object request, ConfigSettings configSettings);

    }
}
