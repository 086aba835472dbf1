/*
 * Holds one data provider's input definitions as a list, together with the provider's ID and name,
 * help text, user-parameter flag and default parameters. ToElement turns all of it into an element
 * tree for a response. It writes one inputdefinition element per list item, in the list's stored
 * order, which is the order of the sequence passed to the constructor. It then writes the default
 * parameters. The class does no sorting itself, so any ordering must come from the caller.
 */
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.Common.Core.ReportServices.QueryEngines {
    /// <summary>
    /// The input definitions of one data provider, in display order, with the provider's ID and
    /// name, its help text and its default values.
    /// </summary>
    public class DataProviderInputDefinitions : List<InputDefinition> {
        /// <summary>
        /// The base List constructor copies the sequence's items into this list. A null sequence
        /// makes it throw ArgumentNullException.
        /// </summary>
        public DataProviderInputDefinitions(long dataProviderID, string dataProviderName, IEnumerable<InputDefinition> inputDefinitions)
            : base(inputDefinitions) {
            DataProviderID = dataProviderID;
            DataProviderName = dataProviderName;
        }

        public long DataProviderID { get; }

        public string DataProviderName { get; }

        /// <summary>
        /// May stay null; ToElement then writes an empty defaults list instead of leaving the
        /// element out.
        /// </summary>
        public IEnumerable<IInputParameter> Defaults { get; set; }

        /// <summary>
        /// True when a default value came from the user's saved parameters.
        /// </summary>
        public bool FromUserParameters { get; set; }

        public string HelpText { get; set; }

        /// <summary>
        /// The definitions as a response sends them: the provider's ID, name and help text, one
        /// inputdefinition element per input (in display order, with its values domain and default
        /// value), and the default input parameters.
        /// </summary>
        public Meldanix.Types.Element ToElement() {
            var element = new Meldanix.Types.Element("dataproviderinputdefinitions");
            element["dataproviderid"] = DataProviderID;
            element["dataprovidername"] = DataProviderName;
            element["helptext"] = HelpText;
            // Written as set by the caller; ToElement does not work this flag out itself.
            element["fromuserparameters"] = FromUserParameters;
            var definitions = new Meldanix.Types.ElementList("inputdefinitions");
            foreach (InputDefinition definition in this) {
                var definitionElement = new Meldanix.Types.Element("inputdefinition");
                definitionElement["id"] = definition.ID;
                // Enum values are cast to long so the element holds their numbers rather than
                // their names; the logical operator set is written the same way.
                definitionElement["datatype"] = (long)definition.DataType;
                definitionElement["caption"] = definition.Caption;
                definitionElement["helptext"] = definition.HelpText;
                // A null values domain is sent as an empty values list, not left out. Each entry's
                // value becomes text according to the definition's data type, so dates come out in
                // the sortable invariant form.
                definitionElement["valuesdomain"] = Utilities.ConvertToElementList(definition.ValuesDomain ?? new LabeledValue[0], definition.DataType);
                definitionElement["promptforvaluesdomain"] = definition.PromptForValuesDomain;
                // Sources are joined with commas: a null list gives an empty string, and two
                // sources a and b give "a,b".
                definitionElement["reverseautofillsources"] = string.Join(",", definition.ReverseAutoFillSources ?? new string[0]);
                definitionElement["logicaloperatorset"] = (long)definition.LogicalOperatorSet;
                definitionElement["allowmultipleselections"] = definition.AllowMultipleSelections;
                definitionElement["enablemultipleinstances"] = definition.EnableMultipleInstances;
                definitionElement["allowmultipleinstancebinaryop"] = definition.AllowMultipleInstanceBinaryOp;
                definitionElement["allowselectiblelogicaloperator"] = definition.AllowSelectibleLogicalOperator;
                definitionElement["restrictuserinputtodomain"] = definition.RestrictUserInputToDomain;
                definitionElement["inputrequired"] = definition.InputRequired;
                definitionElement["casesensitive"] = definition.CaseSensitive;
                definitionElement["maxlength"] = (long)definition.MaxLength;
                definitionElement["currencyformatid"] = definition.CurrencyFormatID;
                definitionElement["displayorder"] = (long)definition.DisplayOrder;
                definitionElement["isdisabled"] = definition.IsDisabled;
                definitionElement["isselected"] = definition.IsSelected;
                // The defaultvalue key is set only when a default exists, so a reader must treat a
                // missing key as having no default.
                if (definition.DefaultValue != null) {
                    definitionElement["defaultvalue"] = definition.DefaultValue.ToElement();
                }
                definitions.AddFast(definitionElement);
            }
            element["inputdefinitions"] = definitions;
            var defaults = new Meldanix.Types.ElementList("defaults");
            // A null Defaults is treated as an empty sequence, so the loop writes nothing and the
            // defaults list stays empty.
            foreach (IInputParameter parameter in Defaults ?? new IInputParameter[0]) {
                defaults.AddFast(parameter.ToElement());
            }
            element["defaults"] = defaults;
            return element;
        }
    }
}
