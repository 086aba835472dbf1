/*
 * Builds entity requests that carry query constraints and named parameters as list parameters on
 * the underlying request. Constraints arrive either as one ready ElementList through the
 * Constraints setter or one at a time through AddConstraint, and each path throws once the other
 * has been used. Every AddConstraint or AddNamedParameter call rebuilds the whole list parameter
 * from everything collected so far.
 */
using Meldanix.Applications.Web.Entity;
using Meldanix.Public.Generic;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class EntityConstrainedRequest : EntityRequest
  {
    /// <summary>
    /// Cleared by the Constraints setter, after which AddConstraint throws.
    /// </summary>
    protected bool _canAddConstraints = true;
    protected QueryConstraintCollection _constraints;
    protected ElementList _namedParameters;

    public EntityConstrainedRequest()
    {

    }

    public ElementList Constraints
    {
      set
      {
        // Only AddConstraint creates _constraints, so a non-null value means constraints are
        // already being added one at a time.
        if (_constraints != null)
        {
          throw new System.Exception("AddConstraints has already been used - cannot set constraints as a collection");
        }

        this.Request.AddParameter("Constraints", value);
        _canAddConstraints = false;
      }
    }

    public void AddConstraint(string fieldAddress, long value)
    {
      AddConstraint(fieldAddress, "=", value);
    }

    public void AddConstraint(string fieldAddress, string value)
    {
      AddConstraint(fieldAddress, "=", value);
    }

    public void AddConstraint(string fieldAddress, string op, long value)
    {
      AddConstraint(fieldAddress, op, value.ToString());
    }

    /// <summary>
    /// Defaults to and-mode with no parentheses on either side.
    /// </summary>
    public void AddConstraint(string fieldAddress, string op, string value)
    {
      AddConstraint(fieldAddress, op, value, true, 0, 0);
    }

    public void AddConstraint(string fieldAddress, string op, string value, bool andMode, long leftParens, long rightParens)
    {
      if (!_canAddConstraints)
      {
        throw new System.Exception("Constraints have been set as a collection - cannot add more");
      }

      if (_constraints == null)
      {
        _constraints = new QueryConstraintCollection();
      }

      var constraint = new QueryConstraint(fieldAddress, op, value, andMode, leftParens, rightParens);

      _constraints.Add(constraint);

      // The old Constraints parameter is dropped first so the request holds one complete list;
      // after two calls it carries a single list of two constraints, not two lists.
      RemoveExistingParameter("Constraints");

      AddParameter("Constraints", _constraints.ToElementList());
    }

    public void AddNamedParameter(string parameterName, string parameterValue)
    {
      // Created on first use; later calls append to the same list and resend it whole.
      if (_namedParameters == null)
      {
        _namedParameters = new ElementList("NamedParameters");
      }

      Element newParameter = new Element("NamedParameter");
      newParameter["name"] = parameterName;
      newParameter["value"] = parameterValue;

      _namedParameters.Add(newParameter);

      RemoveExistingParameter("NamedParameters");
      this.Request.AddParameter("NamedParameters", _namedParameters);
    }
  }
}
