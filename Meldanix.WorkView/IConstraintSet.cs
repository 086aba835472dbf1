/*
 * A named set of constraints for a class, with filter flags. It checks the constraints against one
 * object with a macro manager and returns a TruthTableResult, or it builds a simulated filter
 * query.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
  public interface IConstraintSet : ICoreObjectIndexedById
  {
    IClass Class { get; }

    long ClassID { get; }

    ICoreObjectList<IConstraint> Constraints { get; }

    string Description { get; }

    FilterFlags Flags { get; }

    bool GroupLikeConstraints { get; }

    string Name { get; }

    IFilterQuery CreateSimulatedFilterQuery(ISession session);

    TruthTableResult EvaluateConstraintsForObject(
      ISession session,
      IObject wvObject,
      IMacroStringManager macroMgr);
  }
}
