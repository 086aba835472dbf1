/*
 * Re-declares WFPropertyBagType with a setter, so internal code can change what the public
 * interface only reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

public interface ITaskConfigurationInternal : ITaskConfiguration, IEnumerable<KeyValuePair<string, object>>, IEnumerable, IComparable<ITaskConfiguration>
{
  new PropertyBagType WFPropertyBagType { get; set; }
}
