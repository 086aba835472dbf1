using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// A keyword table that holds one row of values for each instance.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicDualTableObject : IDynamicDataObject
    {
        long InstanceID { get; }
    }
}
