/*
 * Repeats its child components while the condition holds, testing before each pass, so a false
 * condition runs them zero times and the components must eventually make it false.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
	/// <summary>Runtime implementation for conditional do..while loops.</summary>
	class DoWhileBlock : ConditionalBlockBase {

		internal DoWhileBlock(TemplateBlock parent, string blockParameters)
			: base(parent, MacroType.DoWhile, blockParameters) {
		}

		protected internal override void Execute(object sourceObject) {
			while (conditionIsTrue(sourceObject)) {
				executeComponents(sourceObject);
			}
		}
	}
}
