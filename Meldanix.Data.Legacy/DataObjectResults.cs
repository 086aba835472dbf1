using System;
using System.Collections.Generic;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
    /// </summary>
    [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
    public class DataObjectResults<T> : DataObjectResultsBase<T> 
        where T : class, IDataLoadable, new()
    {
        /// <summary>
        /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public DataObjectResults() : base() { }

        #region overrides
        /// <summary>
        /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        protected override T createObject()
        {
            // Relies on the new() constraint for a parameterless constructor.
            return new T();
        }

        #endregion

        #region Convenience methods

        /// <summary>
        /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public TList ReadToEnd<TList>() where TList : IList<T>, new()
        {
            // Int64.MaxValue serves as a count that in practice reads every remaining row.
            return this.MoveNext<TList>(Int64.MaxValue);
        }

        /// <summary>
        /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public List<T> MoveNext(long count)
        {
            // Returns at most count objects in a List<T>.
            return this.MoveNext<List<T>>(count);
        }

        /// <summary>
        /// This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public List<T> ReadToEnd()
        {
            return this.ReadToEnd<List<T>>();
        }
        #endregion
    }
}
