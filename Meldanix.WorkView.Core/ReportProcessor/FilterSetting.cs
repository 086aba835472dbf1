/*
 * Turns one filter setting line into a call on the enclosing filter block. The constructor finds
 * the nearest parent of a filter-settings macro type and parses the macro into a setting name and
 * value parts. Execute then switches on the lowercase setting name and forwards the values to that
 * parent, which collects constraints, parentheses, connectors and sorts before its query runs.
 * Settings therefore take effect in template order. Unknown setting names do nothing.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
	using System;

	using Meldanix;
	using Meldanix.Common.Core.WorkView;
	using StringUtils = Meldanix.StringUtils;

	/// <summary>Runtime implementation for individual filter configuration within its parent template block.</summary>
	class FilterSetting : TemplateBlock {

		private IFilterRuntime _filterParent;
		internal wvConnector _connectorForNextHDWhereClause = wvConnector.None;

		internal FilterSetting(TemplateBlock parent, string macro, string blockParameters)
			: base(parent, MacroType.FilterSettings, blockParameters) {
			this._filterParent = findParentOfMacroType(ReportProcessor.FilterSettingsMacroTypes) as IFilterRuntime;
			this.parseForParameters(macro);
		}

		protected internal override void Execute(object sourceObject) {
			switch (_settingName) {
				case "constraintoparent":
					// An empty value means true. A value that is not a boolean counts as true only
					// if it starts with 'Y' or 'y', so "yes" gives true and "no" gives false.
					bool constrainval = true;
					if (!StringUtils.IsNullOrEmpty(_settingValue)) {
						if (!bool.TryParse(_settingValue, out constrainval))
							constrainval = (_settingValue[0]=='Y' || _settingValue[0]=='y');
					}
					this._filterParent.ConstrainToParent = constrainval;
					break;
				case "addconstraint":
					//_valueParts[0] contains dataAddress end _valueParts[2] contains value and _valueParts[1] the operator
					if (_connectorForNextHDWhereClause != wvConnector.None) {
						// 0 = dataaddress, 1 = operator, 2 = value-expression
						this._filterParent.AddConstraint(_valueParts[0], _valueParts[2], _valueParts[1], _connectorForNextHDWhereClause);
					} else {
						this._filterParent.AddConstraint(_valueParts[0], _valueParts[2], _valueParts[1]);
					}
					break;
				// In FilterAsChartBlock, open parentheses add up until the next constraint takes
				// them. A close parenthesis is added to the constraint already added, so it must
				// come after one.
				case "openparenthesis":
					this._filterParent.AddOpenParenthesis();
					break;
				case "closeparenthesis":
					this._filterParent.AddClosedParenthesis();
					break;
				// FilterAsChartBlock writes the connector onto the last added constraint, so "and"
				// and "or" must follow a constraint setting.
				case "and":
					// store the current connector context to start building a new filter term
					this._filterParent.SetConnector(wvConnector.AndConnector);
					break;
				case "or":
					this._filterParent.SetConnector(wvConnector.OrConnector);
					break;
				case "sort":
					foreach (string sortField in _valueParts) {
						SortType sortOrder = SortType.ASC;
						string val = sortField;
						// A leading '-' sorts descending, e.g. "-Name" sorts Name descending; an
						// empty field throws.
						if (val[0] == '-') {	// prefixed with minus
							val = val.Substring(1).Trim();	// strip minus and space
							sortOrder = SortType.DESC;
						}
						this._filterParent.AddSort(val, sortOrder);
					}
					break;

				case "where":
					string filterDataAddress = null, filterOperator = null, filterValue = null;
					// Unlike addconstraint, the whole block detail is parsed into address,
					// operator and value.
					this.parseWhereClause(this._blockDetail, ref filterDataAddress, ref filterOperator, ref filterValue);
					if (_connectorForNextHDWhereClause != wvConnector.None) {
						// 0 = dataaddress, 1 = operator, 2 = value-expression
						this._filterParent.AddConstraint(filterDataAddress, filterValue, filterOperator, _connectorForNextHDWhereClause);
					} else {
						this._filterParent.AddConstraint(filterDataAddress, filterValue, filterOperator);
					}
					break;
                case "upoplinks":
                    // These flags only apply when the parent is a FormattedFilterBlock; any other
                    // parent ignores them.
                    if ( this._filterParent is FormattedFilterBlock )
                        (this._filterParent as FormattedFilterBlock).UPopLinks = true;
                    break;
                case "csvfileformat":
                    if (this._filterParent is FormattedFilterBlock) {
                        (this._filterParent as FormattedFilterBlock).CSVFileFormat = true;
                        // Only the exact, case-sensitive value "NoHeader" suppresses the CSV
                        // header row.
                        if (ValueParts != null && ValueParts.Length > 0 && ValueParts[0].CompareTo("NoHeader") == 0) {
                            FormattedFilterBlock filterBlock = this._filterParent as FormattedFilterBlock;
                            filterBlock.SuppressCSVHeader = true;
                        }
                    }
                    break;
				case "forcount":
					_filterParent.ForCountOnly = true;
					break;
				case "maxresults":
					// Throws on a non-numeric value.
					_filterParent.MaxResults = Convert.ToInt64(_valueParts[0]);
					break;
			}
		}
	}
}
