/*
 * Holds an unchangeable decision about how to import one type instance: the action, an optional
 * map target, an optional new name and a revision behavior. Factory methods fix the action and
 * target; WithName and WithBehavior return altered copies, so a decision can be built in steps
 * such as Create(instance).WithName("A"). The query methods forward to the action.
 */
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class TypeInstanceDecision
	{
		public static TypeInstanceDecision Create(TypeInstance instance)
		{
			// Create and DoNotImport carry no target; Map and Replace wrap the target they are
			// given.
			return new TypeInstanceDecision(instance, ImportAction.Create, new Nothing<MapTarget>());
		}

		public static TypeInstanceDecision Map(TypeInstance instance, MapTarget target)
		{
			return new TypeInstanceDecision(instance, ImportAction.Map, target.ToMaybe());
		}

		public static TypeInstanceDecision Replace(TypeInstance instance, MapTarget target)
		{
			return new TypeInstanceDecision(instance, ImportAction.Replace, target.ToMaybe());
		}

		public static TypeInstanceDecision DoNotImport(TypeInstance instance)
		{
			return new TypeInstanceDecision(instance, ImportAction.DoNotImport, new Nothing<MapTarget>());
		}

		public TypeInstance Instance { get; }
		public ImportAction Action { get; }

		public Maybe<MapTarget> Target { get; }

		public Maybe<string> NewName { get; }

		public RevisionBehavior Behavior { get; }

		/// <summary>
		/// Any decision made here starts with no new name and NotRevisable behavior until the With
		/// methods replace them.
		/// </summary>
		public TypeInstanceDecision(TypeInstance instance, ImportAction action, Maybe<MapTarget> target) : this(instance,
			action, target, new Nothing<string>(), RevisionBehavior.NotRevisable)
		{
		}

		private TypeInstanceDecision(TypeInstance instance, ImportAction action, Maybe<MapTarget> target, Maybe<string> newName,
			RevisionBehavior behavior)
		{
			Instance = instance;
			Action = action;
			Target = target;
			NewName = newName;
			Behavior = behavior;
		}

		public TypeInstanceDecision WithName(string newName)
		{
			// Returns a new decision and leaves this one unchanged.
			return new TypeInstanceDecision(Instance, Action, Target, newName.ToMaybe(), Behavior);
		}

		public TypeInstanceDecision WithBehavior(RevisionBehavior behavior)
		{
			return new TypeInstanceDecision(Instance, Action, Target, NewName, behavior);
		}

		/// <summary>
		/// Returns true if the Action is Create, Replace, or Delete
		/// </summary>
		public bool ActionModifiesDatabase()
		{
			return Action.ActionModifiesDatabase();
		}

		/// <summary>
		/// Returns true if the Action is Delete, Replace or Map
		/// </summary>
		public bool ActionChangesReference()
		{
			return Action.ActionChangesReference();
		}

		/// <summary>
		/// Returns true if the Action is Map or Replace
		/// </summary>
		public bool ShouldMapToTarget()
		{
			return Action.ShouldMapToTarget();
		}

		public string GetPostImportName()
		{
			// A name set through WithName takes precedence over the instance's own name.
			if (NewName.HasValue())
			{
				return NewName.Value();
			}

			// With no rename, the instance's real name is used as it stands.
			return Instance.GetNameInstance().Real;
		}
	}
}
