/*
 * Maps string keys to DataObject instances, with keys compared ordinally and without regard to
 * case.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data
{
    internal class DataObjectDictionary : Dictionary<String, DataObject>
    {
        #region ctor

        public DataObjectDictionary(int capacity)
            : base(capacity, StringComparer.OrdinalIgnoreCase)
        {
        }

        #endregion
    }
}
