using System;
using System.Collections;
using System.Text;

namespace Meldanix.SAPIntegration.BIC {
  /// <summary>
  /// One filter per node name: either a list of allowed constant values or a custom XPath query,
  /// which takes precedence when not empty.
  /// </summary>
  public class IDocFilter {
    /// <summary>
    /// This will contain all of the filter values
    /// </summary>
    private ArrayList _filterValues = new ArrayList();

    /// <summary>
    /// If we have a custom XPath query then this will contain it.
    /// </summary>
    private string _xPathQuery = "";


    /// <summary>
    /// This is the name of the node we are taking the value from.
    /// </summary>
    private string _nodeName = "";

    private IDocFilter() {
    }

    /// <summary>
    /// Constructor so we can initialize this object.
    /// </summary>
    /// <param name="nodeName"></param>
    public IDocFilter(string nodeName) {
      _nodeName = nodeName;
    }

    /// <summary>
    /// The name of the node for which we are building the filter.
    /// </summary>
    public string NodeName {
      get { return _nodeName; }
      set { _nodeName = value; }
    }

    /// <summary>
    /// Access to the XPath query we are going to use
    /// </summary>
    public string XPathQuery {
      get { return _xPathQuery; }
      set { _xPathQuery = value; }
    }

    /// <summary>
    /// Read-Only access to the filter values that we are going to test against.
    /// </summary>
    public ArrayList FilterValues {
      get { return _filterValues; }
    }

    /// <summary>
    /// Add a filter value to the list this should be constant not a formula.
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public bool AddFilterValue(string val) {
      bool ret = false;

      // Duplicates are ignored and reported by returning false; the comparison is case-sensitive.
      if (!_filterValues.Contains(val)) {
        _filterValues.Add(val);
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Removes a specific filter value if it exists in the list of filter values.
    /// </summary>
    /// <param name="val"></param>
    public void RemoveFilterValue(string val) {
      _filterValues.Remove(val);
    }

    /// <summary>
    /// Removes all of the filter values from the list of values.
    /// </summary>
    public void ClearFilterValues() {
      _filterValues.Clear();
    }

    public override string ToString() {
      StringBuilder xPath = null;
      // Without a custom query an XPath is built from the node name and values, for example
      // nodeName A with values X and Y gives //A[. = "X" or . = "Y"].
      if (_xPathQuery.Length == 0) {
        xPath = new StringBuilder("//");
        xPath.Append(this.NodeName);
        AppendValues(ref xPath);
      }
      else
        return _xPathQuery;

      return xPath.ToString();
    }

    private void AppendValues(ref StringBuilder xPathBuilder) {
      int valCount = FilterValues.Count;
      // With no values the result is //nodeName alone, which matches every such node.
      if (valCount == 0)
        return;

      // Values are inserted between double quotes with no escaping, so a value that holds a double
      // quote breaks the expression.
      xPathBuilder.AppendFormat("[. = \"{0}\"", FilterValues[0]);

      for (int i = 1; i < valCount; i++)
        xPathBuilder.AppendFormat(" or . = \"{0}\"", FilterValues[i]);

      xPathBuilder.Append ("]");
    }

  }
}
