/*
 * Applies a single page-layout setting, chosen by _settingName, to the report processor each time
 * it runs. The settings cover the page break string, the page length, position units and offsets,
 * grid placement, and advancing the print position with page or surpentine column breaks. They
 * also cover keep-together regions and surpentine column mode. Most values are resolved against
 * the source object with resolveValue, then converted to decimal or long. The constructor's
 * parseForParameters supplies _settingName, _settingValue and _valueParts. A setting name that
 * matches no case does nothing.
 */
using System;
using System.Web;
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class PageSetting : TemplateBlock
    {
        internal PageSetting(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.PageSettings, blockParameters)
        {
            parseForParameters(macro);
        }

        protected internal override void Execute(object sourceObject)
        {
            switch (_settingName)
            {
                case ("pagebreakstring"):
                    // The page break string is taken as written and not resolved.
                    _rptProcessor.PageBreakString = _settingValue;
                    break;

                case ("printedpagelength"):
                    _rptProcessor.PrintedPageLength = Convert.ToDecimal(resolveValue(sourceObject, _settingValue));
                    break;

                case ("positionunits"):
                    // The unit names are matched without regard to case, and any other value
                    // leaves the units unchanged.
                    if (string.Compare(_settingValue, "in", true) == 0)
                    {
                        _rptProcessor.SetPositionUnits(PositionUnits.Inches);
                    }
                    else if (string.Compare(_settingValue, "mm", true) == 0)
                    {
                        _rptProcessor.SetPositionUnits(PositionUnits.Millimeters);
                    }
                    else if (string.Compare(_settingValue, "px", true) == 0)
                    {
                        _rptProcessor.SetPositionUnits(PositionUnits.Pixels);
                    }
                    break;

                case ("positionoffset"):
                    // Needs two value parts, the horizontal offset first and the vertical offset
                    // second.
                    _rptProcessor.SetPositionOffset(Convert.ToDecimal(resolveValue(sourceObject, _valueParts[0])),
                                                    Convert.ToDecimal(resolveValue(sourceObject, _valueParts[1])));
                    break;

                case ("textheight"):
                    _rptProcessor.SetTextHeight(Convert.ToDecimal(resolveValue(sourceObject, _settingValue)));
                    break;

                case ("savepos"):
                    // The current position is saved under the name held in _settingValue.
                    _rptProcessor.SaveCurrentPosition(_settingValue);
                    break;

                case ("positionforgrid"):
                    Boolean aryVert = true;
                    Decimal horizOffset = (Decimal).0;
                    Decimal vertOffset = (Decimal).0;
                    String strAryDef = resolveValue(sourceObject, _valueParts[0]);
                    // A leading '*' switches to horizontal fill and is removed; for example, "*3"
                    // means a size of 3 filled horizontally.
                    if (strAryDef[0] == '*')
                    {
                        aryVert = false;
                        strAryDef = strAryDef.Substring(1);
                    }
                    Int64 arySize = Convert.ToInt64(strAryDef);
                    Int64 secondAryComponentSize = Convert.ToInt64(resolveValue(sourceObject, _valueParts[1]));
                    Decimal horizOffsetMultiple = Convert.ToDecimal(resolveValue(sourceObject, _valueParts[2]));
                    Decimal vertOffsetMultiple = Convert.ToDecimal(resolveValue(sourceObject, _valueParts[3]));
                    // With more than four parts, parts 4 and 5 give the base offsets; otherwise
                    // both stay at 0.
                    if (_valueParts.Length > 4) //No horiz, vert offsets specified
                    {
                        horizOffset = Convert.ToDecimal(resolveValue(sourceObject, _valueParts[4]));
                        vertOffset = Convert.ToDecimal(resolveValue(sourceObject, _valueParts[5]));
                    }
                    // repeatSize is the number of cells in the grid, and the iteration count
                    // modulo that number picks the cell; for example, sizes 3 and 2 give 6 cells,
                    // so count 7 maps to index 1.
                    Int64 repeatSize = arySize * secondAryComponentSize;
                    Int64 repeatIndex = _iterationCount % repeatSize;
                    // Index 0 is the first cell, so the offset goes back to the base values.
                    if (repeatIndex == 0)
                    {
                        //We're at the 0th position, do an offset reset
                        _rptProcessor.SetPositionOffset(horizOffset, vertOffset);
                    }
                    else
                    {
                        Int64 arrayIndex = 0;
                        Int64 secondArrayIndex = 0;
                        if (aryVert)
                        {
                            // Vertical example with sizes 3 and 2 at index 3: secondArrayIndex is
                            // 1 and arrayIndex is 3 / 2 = 1.
                            secondArrayIndex = repeatIndex % secondAryComponentSize;
                            arrayIndex = repeatIndex / secondAryComponentSize;
                        }
                        else
                        {
                            // Horizontal example with sizes 3 and 2 at index 4: arrayIndex is 4 %
                            // 3 = 1 and secondArrayIndex is 4 / 3 = 1.
                            arrayIndex = repeatIndex % arySize;
                            secondArrayIndex = repeatIndex / arySize;
                        }
                        // The second index steps the horizontal offset and the first index steps
                        // the vertical offset.
                        _rptProcessor.SetPositionOffset(horizOffset + (secondArrayIndex * horizOffsetMultiple),vertOffset + (arrayIndex * vertOffsetMultiple));
                    }
                    break;

                case ("printpositionadd"):
                    // An empty setting value adds no offset.
                    Decimal offset = StringUtils.IsNullOrEmpty(_settingValue) ? 0 : Convert.ToDecimal(resolveValue(sourceObject, _settingValue));

                    //Have to go through special code for surpentine columns
                    if (_rptProcessor.NumberOfSurpentineColumns > 0)
                    {
                        // The row counter is increased before it is compared with the limit.
                        _rptProcessor.CurrentSurpentineRow++;
                        if (_rptProcessor.RowsPerSurpentineColumn > 0)
                        {
                            // With a fixed number of rows per column, a column break happens when
                            // the counter reaches the limit; this path returns without adding the
                            // offset.
                            if (_rptProcessor.CurrentSurpentineRow >= _rptProcessor.RowsPerSurpentineColumn)
                            {
                                _rptProcessor.PerformColumnBreak(sourceObject);
                            }
                            return;
                        }
                        else //Defaults to using the end of the page
                        {
                            // Without a row limit, a column break happens when the print position
                            // reaches the page length, and the offset is still added afterwards.
                            if (_rptProcessor.PrintPosition >= _rptProcessor.PrintedPageLength)
                            {
                                _rptProcessor.PerformColumnBreak(sourceObject);
                            }
                        }
                    }
                    else //Standard operation
                    {
                        if (_rptProcessor.PrintPosition >= _rptProcessor.PrintedPageLength)
                        {
                            // The page break happens before the offset is added, so the offset
                            // applies to the new page.
                            _rptProcessor.PerformPageBreak(sourceObject);
                        }
                    }

                    //Add the offset
                    _rptProcessor.PrintPosition += offset;

                    break;

                case ("printspacerequired"):
                    Decimal spaceRequired = Convert.ToDecimal(resolveValue(sourceObject, _settingValue));
                    // Only a strictly greater sum breaks the page; for example, position 9 plus 1
                    // required on a page length of 10 does not break.
                    if ((_rptProcessor.PrintPosition + spaceRequired) > _rptProcessor.PrintedPageLength)
                    {
                        _rptProcessor.PerformPageBreak(sourceObject);
                    }
                    break;

                case ("printkeeptogetherstart"):
                    // An empty value starts the keep-together region with 0.
                    _rptProcessor.InitializeKeepTogether(StringUtils.IsNullOrEmpty(_settingValue)
                                                             ? 0
                                                             : Convert.ToDecimal(resolveValue(sourceObject, _settingValue)));
                    break;

                case ("printkeeptogethercomplete"):
                    _rptProcessor.FinalizeKeepTogether();
                    break;

                case ("printpositionnewcolumn"):
                    _rptProcessor.KeepTogetherNewColumn(StringUtils.IsNullOrEmpty(_settingValue)
                                                            ? 0
                                                            : Convert.ToDecimal(resolveValue(sourceObject, _settingValue)));
                    break;

                case ("printpagebreak"):
                    _rptProcessor.PerformPageBreak(sourceObject);
                    break;
                case ("surpentinecolumns"):
                    long rowsPerColumn = 0;
                    // The optional second part sets the rows per column; 0 makes printpositionadd
                    // break columns at the page length.
                    if (_valueParts.Length > 1)
                    {
                        rowsPerColumn = Convert.ToInt64(resolveValue(sourceObject, _valueParts[1]));
                    }
                    _rptProcessor.SetSurpentineColumnMode(Convert.ToInt64(resolveValue(sourceObject, _settingValue)), rowsPerColumn);
                    break;
            }
        }

    }
}
