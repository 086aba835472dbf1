/*
 * A switch branch that tests its condition against the parent's switch expression; a parent that
 * is not a SwitchBlock makes the cast throw.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{

  internal class CaseBlock : ConditionalBlockBase
  {
    internal CaseBlock(TemplateBlock parent, string blockParameters) : base(parent, MacroType.Case, blockParameters){}

    internal bool ConditionIsTrue(object sourceObject)
    {
      string _switchOp = ((SwitchBlock) this.Parent).SwitchOnExpression;
      return this.conditionIsTrue(sourceObject, _switchOp);
    }
  }
}
