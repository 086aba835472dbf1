/*
 * On execution, a bar code does nothing when its first parameter resolves to an empty value.
 * Otherwise it runs its BarCodeSetting children. Rotate starts at zero.
 */
namespace Meldanix.WorkView.Core.ReportProcessor
{
  using System;

  internal class BarCode : TemplateBlock
  {
    private TemplateBlockList _settings;

    internal BarCode(TemplateBlock parent, string macro, string blockParameters)
      : 
        base(parent, MacroType.BarCode, blockParameters)
    {
      this._blockDetail = this._blockDetail.Trim();
      this.parseForParameters(macro);
      this.Rotate = 0;
    }

    internal int Rotate { get; set; }

    protected internal override void Execute(object _sourceObject)
    {
      if (this._settings == null)
      {
        // The child settings are extracted on first execution and cached for later runs.
        _settings = this.ExtractComponentsOfType(MacroType.BarCodeSetting);
      }
      IObject sourceObject = _sourceObject as IObject;
      string itemNumToken = this._valueParts[0];
      if (StringUtils.IsNullOrEmpty(this.resolveValue(sourceObject, itemNumToken)))
      {
        return;
      }

      this._settings.Execute(_sourceObject);
    }
  }
}
