/*
 * Case expressions whose placeholder values can be filled from a queue.
 */
namespace Meldanix.Data.Query.Expressions {
	using System.Collections.Generic;
	public interface ICaseDynamicParameterExpression {
		ICaseExpression CopyWithConstantValue( Queue<object> dynamicParametes );
	}
}
