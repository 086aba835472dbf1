namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Sequence values for classes.
    /// </summary>
    internal interface ISequenceDataAccess
    {
        /// <summary>
        /// Gets the database value for a sequence
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <param name="sequence">The ISequence to retrieve from the database</param>
        /// <returns>Returns the pseudo database sequence value, -1 if the instance does not have a native database sequence value</returns>
        long GetSequenceCurrentDBValue(string dataSourceName, ISequence sequence);

        /// <summary>
        /// Gets a sequence value for an ExternalObject.  Increments the database sequence if required
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <param name="wvClass">The ExternalObject Class</param>
        /// <param name="seqAttributeName">The sequence source Attribute</param>
        /// <param name="seqSourceObjectID">The ObjectID for the sequenceSource DataSet</param>
        /// <param name="doNotIncrement">Whether or not the database sequence is actually incremented if required</param>
        /// <returns></returns>
        long GetSequenceValueFromObject(string dataSourceName, IClass wvClass, string seqAttributeName, long seqSourceObjectID, bool doNotIncrement = false);
    }
}
