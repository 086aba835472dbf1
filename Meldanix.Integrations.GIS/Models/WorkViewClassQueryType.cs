/*
 * Pairs a filter ID and a class ID with the keyword conditions for that class; the list starts
 * empty.
 */
using Meldanix.WorkView;
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS.Models
{
	public class WorkViewClassQueryType
    {
	    public WorkViewClassQueryType()
        {
            KeyList = new List<DynamicQueryKeyword>();
        }
	
        public long FilterId { get; set; }

        public long ClassId { get; set; }

        public List<DynamicQueryKeyword> KeyList { get; set; }
    }
}
