using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using DB = Meldanix.Data.DBUtils;

namespace Meldanix.Core
{
    /// <summary>
    /// Holds a list of CustomQueryToken objects.
    /// </summary>
    public class CustomQueryTokenList : DataObjectList<CustomQueryToken>
    {
        #region Public Methods

        #endregion
        #region Private Methods

        #endregion

        #region Constructors
        #region Public
        #endregion
        #endregion
    }

    /// <summary>
    /// Dictionary to store TokenLists in a dictionary. The Key is the Query Number.
    /// </summary>
    internal class CQTokenListContainer :
        Dictionary<long, CustomQueryTokenList>
    { }
}
