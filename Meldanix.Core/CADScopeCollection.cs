using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A wrapper class for a collection of CAD Scopes.
    /// </summary>
    public class CADScopeCollection : DataObjectList<CADScope>
    {
        /// <summary>
        /// This constructor is provided to help ensure VB.NET supports "New".
        /// </summary>
        public CADScopeCollection()
        {
        }
    }
}
