/*
 * Lets a component expose a replaceable list of component properties.
 */
using System.Collections.Generic;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView
{
    public interface IPropertiedComponent
    {
        IList<IComponentProp> Properties { get; set; }
    }
}
