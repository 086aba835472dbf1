using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// Describes one input a query engine asks for: the column it filters, the kind of value, how the
    /// user may enter it (domain of values, multiple selections or instances, operators) and the
    /// texts shown with it.
    /// </summary>
    public class InputDefinition : IInputDefinition {
        public InputDefinition(string id, InputDataType dataType) {
            ID = id;
            DataType = dataType;
            DefaultValue = new InputParameter(id, dataType);
            LogicalOperatorSet = LogicalOperatorFlags.All;
            ValuesDomain = new List<LabeledValue>();
            ReverseAutoFillSources = new List<string>();
        }

        /// <summary>
        /// A copy of this definition under another ID: the same settings, its own lists and its
        /// own default value (with the same value).
        /// </summary>
        public InputDefinition Clone(string id) {
            var copy = (InputDefinition)MemberwiseClone();
            copy.ID = id;
            copy.ValuesDomain = new List<LabeledValue>(ValuesDomain ?? new LabeledValue[0]);
            copy.ReverseAutoFillSources = new List<string>(ReverseAutoFillSources ?? new string[0]);
            if (DefaultValue != null) {
                copy.DefaultValue = new InputParameter(id, DefaultValue.DataType) {
                    DataProviderID = DefaultValue.DataProviderID,
                    LogicalOperator = DefaultValue.LogicalOperator,
                    BinaryOperator = DefaultValue.BinaryOperator,
                    Value = DefaultValue.Value,
                    OrderNumber = DefaultValue.OrderNumber
                };
            }
            return copy;
        }

        /// <summary>Returns the ID when it can name an input; an empty ID is refused.</summary>
        public static string GuardValidateID(string id) {
            if (string.IsNullOrWhiteSpace(id)) throw new ArgumentException("An input ID must not be empty.", nameof(id));
            return id;
        }

        /// <summary>The column (or keyword) the input filters; inputs are looked up by it.</summary>
        public string ID { get; private set; }

        public InputDataType DataType { get; set; }
        public string Caption { get; set; }
        public string HelpText { get; set; }

        /// <summary>The values offered to the user.</summary>
        public IEnumerable<LabeledValue> ValuesDomain { get; set; }

        /// <summary>True when the values domain is to be asked for when the user picks a value.</summary>
        public bool PromptForValuesDomain { get; set; }

        /// <summary>The IDs of the inputs whose values fill this input's values domain.</summary>
        public IEnumerable<string> ReverseAutoFillSources { get; set; }

        public LogicalOperatorFlags LogicalOperatorSet { get; set; }
        public bool AllowMultipleSelections { get; set; }
        public bool EnableMultipleInstances { get; set; }
        public bool AllowMultipleInstanceBinaryOp { get; set; }
        public bool AllowSelectibleLogicalOperator { get; set; }
        public bool RestrictUserInputToDomain { get; set; }
        public bool InputRequired { get; set; }
        public bool CaseSensitive { get; set; }
        public int MaxLength { get; set; }
        /// <summary>The value the input takes when the user gives none; its Value is null when there is none.</summary>
        public InputParameter DefaultValue { get; set; }
        public long CurrencyFormatID { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsSelected { get; set; }
    }
}
