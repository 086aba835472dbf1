/*
 * Records a name collision with an existing target and counts as equal to an identifier when the
 * collision's target converts to that identifier.
 */
using System;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class UniqueNameViolation : IEquatable<ObjectIdentifier>
	{
		public TargetAndData Collision { get; }

		public UniqueNameViolation(TargetAndData collision)
		{
			Collision = collision;
		}

		public bool Equals(ObjectIdentifier other)
		{
			return Collision.Target.ToIdentifier().Equals(other);
		}
	}
}
