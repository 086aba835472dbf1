/*
 * Typed list of CrossReferenceToken entries; CrossReferenceToken.CompareByField3 orders such
 * tokens by Field3 converted to a 64-bit integer.
 */
namespace Meldanix.Core
{
	using System.Collections.Generic;
	
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Data.Legacy;
	using FenteLor;

    /// <summary>
    /// List of CrossReferenceToken objects
    /// </summary>
    public class CrossReferenceTokenList : DataObjectList<CrossReferenceToken>
    {
        public CrossReferenceTokenList()
            : base()
        {
        }
    }
}
