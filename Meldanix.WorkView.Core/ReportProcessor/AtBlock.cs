/*
 * Positions a block's output absolutely on the page. Execute resolves X and Y from the first two
 * parameters and moves the report processor's current position. It then wraps the children's
 * output in an absolutely positioned div at that position, in the processor's units.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
  using System;
  using Meldanix.WorkView.Shared;

  internal class AtBlock : TemplateBlock
  {
    internal AtBlock(TemplateBlock parent, string macro, string blockParameters)
      : 
        base(parent, MacroType.At, blockParameters)
    {
      this.parseForParameters(macro);
    }

    protected internal override void Execute(object sourceObject)
    {
      string xValue = resolveValue(sourceObject, this._valueParts[0]);
      string yValue = resolveValue(sourceObject, this._valueParts[1]);
      // A leading letter in X selects a named position and ignores Y; "*" in either coordinate
      // leaves it unchanged, so X "*" with Y 2 moves only vertically.
      if (char.IsLetter(xValue[0]))
      {
        this._rptProcessor.GoToNamedPosition(xValue);
      }
      else if (xValue == "*")
      {
        if (yValue != "*")
        {
          this._rptProcessor.SetCurrentY(Convert.ToDecimal(yValue));
        }
      }
      else
      {
        decimal ndxX = Convert.ToDecimal(xValue);
        if (yValue == "*")
        {
          this._rptProcessor.SetCurrentX(ndxX);
        }
        else
        {
          this._rptProcessor.SetCurrentPosition(ndxX, Convert.ToDecimal(yValue));
        }
      }

      sbCurrent.AppendFormat(
            "<div style=\"position: absolute; left: {0}{2}; top: {1}{2}; z-index: 1; margin:0; padding: 0;\">",
            _rptProcessor.CurrentPosition.X,
            _rptProcessor.CurrentPosition.Y, _rptProcessor.CurrentUnitsLit
        );

      this.executeComponents(sourceObject);
      sbCurrent.AppendFormat("</div>");
    }
  }
}
