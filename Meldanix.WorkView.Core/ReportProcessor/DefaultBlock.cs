namespace Meldanix.WorkView.Core.ReportProcessor {
	/// <summary>Runtime implementation for simple nonspecific template blocks.</summary>
	class DefaultBlock : TemplateBlock {

		internal DefaultBlock(TemplateBlock parent, string blockParameters)
			: base(parent, MacroType.Default, blockParameters) {
		}
	}
}
