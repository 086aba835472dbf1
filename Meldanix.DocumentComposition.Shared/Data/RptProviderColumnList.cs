/*
 * A plain list of RptProviderColumn objects; the int constructor sets the starting capacity and
 * the other copies a sequence.
 */
using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class RptProviderColumnList : List<RptProviderColumn> {
    public RptProviderColumnList(){}
    public RptProviderColumnList(int count) : base(count) { }
    public RptProviderColumnList(IEnumerable<RptProviderColumn> range) : base(range) { }
  }
}
