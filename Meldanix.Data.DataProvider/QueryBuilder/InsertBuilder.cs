namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Holds one data object and hands it to a new InsertQuery on each Build call. It keeps no
    /// other state.
    /// </summary>
    internal class InsertBuilder
    {
        #region Private Fields

        private readonly DataObject _dataObject;

        #endregion // Private Fields

        #region Constructor

        internal InsertBuilder(DataObject dataObject)
        {
            _dataObject = dataObject;
        }

        #endregion // Constructor

        #region Internal Methods

        /// <summary>
        /// Each call returns a separate InsertQuery over the same data object.
        /// </summary>
        internal InsertQuery Build()
        {
            return new InsertQuery(_dataObject);
        }

        #endregion // Internal Methods
    }
}
