/*
 * Typed list of CrossReferenceTemplateInfo records;
 * CrossReferenceTemplateInfo.GetCrossReferenceTemplateInfo loads one per datasource name through
 * its static loader and CacheKey.CrossReferenceTemplateInfoList.
 */
namespace Meldanix.Core
{
	using System.Collections.Generic;
	
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Data.Legacy;
	using FenteLor;

    /// <summary>
    /// List of CrossReferenceTemplateInfo objects
    /// </summary>
    public class CrossReferenceTemplateInfoList : DataObjectList<CrossReferenceTemplateInfo>
    {
        public CrossReferenceTemplateInfoList()
            : base()
        {
        }
    }
}
