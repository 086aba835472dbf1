/*
 * Creates macro string managers from a session, from a filter query with its constraint and extra
 * constraints, or from an object.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  public interface IMacroStringManagerFactory
  {
    IMacroStringManager CreateMacroStringManager(ISession session);
    IMacroStringManager CreateMacroStringManager(IFilterQuery query, IFilterConstraint constraint, IList<IFilterConstraint> additionalConstraints);
    IMacroStringManager CreateMacroStringManager(IObject wvObject);
  }
}
