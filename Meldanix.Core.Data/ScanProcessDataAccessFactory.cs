namespace Meldanix.Core.Data
{
    /// <summary>
    /// The default provider used internally within the ScanProcessDataAccessRegistry
    /// </summary>
    internal class ScanProcessDataAccessFactory : IScanProcessDataAccessFactory
    {
        /// <summary>
        /// The new object is bound to the given session.
        /// </summary>
        public IScanProcessDataAccess Create(Session session)
        {
			return new ScanProcessDataAccess(session);
        }

		/// <summary>
		/// The new object is bound only to the named data source, with no session.
		/// </summary>
		public IScanProcessDataAccess Create(string dataSourceName)
		{
			return new ScanProcessDataAccess(dataSourceName);
		}
	}
}
