/*
 * Answers which configuration items a template references, from a nested mapping of template ID to
 * data-source type to item IDs that is given at construction and only read afterwards.
 */
using System;
using System.Collections.Generic;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// A class to generate reference data for dependency checking to see if a config item is tied to a template
    /// </summary>
    public class TemplateInfo : ITemplateInfo
    {
	    private readonly Dictionary<long, Dictionary<ComponentDataSourceType, HashSet<long>>> _template2TypeMapping;

	    public TemplateInfo(Dictionary<long, Dictionary<ComponentDataSourceType, HashSet<long>>> template2TypeMapping)
	    {
		    _template2TypeMapping = template2TypeMapping;
	    }

	    public bool TemplateContainsItem(long templateId, ComponentDataSourceType type, long typeId)
	    {
		    var items = GetReferencedItemsInTemplate(templateId, type);
			return items.Contains(typeId);
	    }

	    public HashSet<long> GetReferencedItemsInTemplate(long templateId, ComponentDataSourceType type)
	    {
		    // An unknown template or type yields a new empty set, so TemplateContainsItem returns
		    // false; a known pair returns the stored set itself, so changes to it change the
		    // mapping.
		    if (!_template2TypeMapping.TryGetValue(templateId, out var temp))
		    {
			    return new HashSet<long>();
		    }
		    if (!temp.TryGetValue(type, out var vals))
		    {
			    return new HashSet<long>();
		    }
			return vals;
	    }
    }
}
