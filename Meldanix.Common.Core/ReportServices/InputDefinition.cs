using System;

namespace Meldanix.Common.Core.ReportServices {
    public class InputDefinition {
        public InputDefinition(object arg1, object arg2) { }
        public object DataType { get; set; }
        public long ID { get; set; }
        public string Caption { get; set; }
        public string HelpText { get; set; }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public object ReverseAutoFillSources { get; set; }
        public object ValuesDomain { get; set; }
        public object LogicalOperatorSet { get; set; }
        public object PromptForValuesDomain { get; set; }
        public bool AllowMultipleSelections { get; set; }
        public bool EnableMultipleInstances { get; set; }
        public object DefaultValue { get; set; }
        public bool AllowMultipleInstanceBinaryOp { get; set; }
        public bool AllowSelectibleLogicalOperator { get; set; }
        public object CaseSensitive { get; set; }
        public bool InputRequired { get; set; }
        public bool RestrictUserInputToDomain { get; set; }
        public object MaxLength { get; set; }
        public object Item1 { get; set; }
        public object Item2 { get; set; }
        public static object GuardValidateID(object arg1) { throw new NotImplementedException(); }
        public long CurrencyFormatID { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsSelected { get; set; }
    }
}
