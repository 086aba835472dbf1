/*
 * Holds a dynamic query's document type IDs, keyword conditions and a range query string; the
 * constructor starts both lists empty.
 */
using Meldanix.Keywords;
using Meldanix.Workflow;
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS.Models
{
	public class DynamicQueryDocTypes
    {
        public DynamicQueryDocTypes()
        {
            KeyList = new List<DynamicQueryKeyword>();
            IDList = new List<long>();
        }

        public List<long> IDList { get; set; }

        public List<DynamicQueryKeyword> KeyList { get; set; }

        public string RangeQueryInfo { get; set; }
    }
}
