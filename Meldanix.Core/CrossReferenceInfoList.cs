/*
 * Typed list of CrossReferenceInfo records; CrossReferenceInfo.GetCrossReferenceInfo obtains one
 * per datasource name through the cross-reference data access.
 */
namespace Meldanix.Core
{
	using System.Collections.Generic;
	
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Data.Legacy;
	using FenteLor;

    /// <summary>
    /// List of CrossReferenceInfo objects
    /// </summary>
    public class CrossReferenceInfoList : DataObjectList<CrossReferenceInfo>
    {
        public CrossReferenceInfoList()
            : base()
        {
        }
    }
}
