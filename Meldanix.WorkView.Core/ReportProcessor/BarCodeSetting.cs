/*
 * Keeps a bar code setting's parsed parameters and its enclosing BarCode block, or null when that
 * parent is not a BarCode; executing it produces no output.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
  internal class BarCodeSetting : TemplateBlock
  {
    private BarCode _barCodeBlock;

    internal BarCodeSetting(TemplateBlock parent, string macro, string blockParameters)
      : 
        base(parent, MacroType.BarCodeSetting, blockParameters)
    {
      this.parseForParameters(macro);
      _barCodeBlock = this.findParentOfMacroType(new[] { MacroType.BarCode }) as BarCode;
    }

    protected internal override void Execute(object sourceObject)
    {
    }
  }
}
