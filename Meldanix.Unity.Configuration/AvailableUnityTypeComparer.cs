/*
 * Orders AvailableUnityType items by group name, then by the type's full name to break ties, using
 * culture-sensitive String.Compare.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity.Configuration
{
    public sealed class AvailableUnityTypeComparer : IComparer<AvailableUnityType>
    {
        #region IComparer<AvailableUnityType> Members

        public int Compare(AvailableUnityType x, AvailableUnityType y)
        {
            int result = String.Compare(x.GroupName, y.GroupName);
            if (result == 0)
            {
                result = String.Compare(x.Type.FullName, y.Type.FullName);
            }

            return result;
        }

        #endregion
    }
}
