using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.WorkView.Core;

/// <summary>
/// ITransientObjectInstance is used in the transfer operations after xml is loaded
/// as an in-memory representation
/// </summary>
public interface ITransientObjectInstance : IDataAddressable
{
    #region Properties
    /// <summary>
    /// Keyed list of attributes to values
    /// </summary>
    IDictionary<string, TransientProperty> Properties { get; }

    /// <summary>
    /// Object identifier
    /// </summary>
    long ObjectID { get; set; }

    /// <summary>
    /// Expresses whether an object has been imported or not (i.e. it was read from XML and exists purely in memory)
    /// </summary>
    bool HasBeenImported { get; set; }

    /// <summary>
    /// Gets or sets the class the questionable object belongs to
    /// </summary>
    IClass WVClass { get; set; }
    #endregion
}
