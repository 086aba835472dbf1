/*
 * A read-only list of attribute values that also adds, removes and sets values, finds one by alias
 * or by attribute name, and clones itself as this same interface type.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
  public interface IAttributeValueList : IReadOnlyList<IAttributeValue>, IReadOnlyCollection<IAttributeValue>, IEnumerable<IAttributeValue>, IEnumerable
  {
    IAttributeValue FindBy(string alias);

    void Add(IAttributeValue value);

    void AddRange(IEnumerable<IAttributeValue> values);

    bool Remove(IAttributeValue value);

    void SetAttributeValue(IAttributeValue value);

    IAttributeValue FindByAttributeName(string attributeName);

    IAttributeValueList Clone();
  }
}
