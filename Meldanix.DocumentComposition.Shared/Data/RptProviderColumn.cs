/*
 * Wraps a stored report-provider column record that links a template field to a report column,
 * either as an input filter or as an output column. Logical and binary operators are packed into
 * Flags through Utilities. For input columns, ColumnAlias holds the filter value as a string.
 * Factories build input columns from an IInputParameter and output columns from a column ID, and
 * ToInputParameter turns an input column back into a parameter.
 */
using System;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class RptProviderColumn {
    internal readonly global::FenteLor.dcrptproviderxcols _dcrptproviderxcols;

    public RptProviderColumn(global::FenteLor.dcrptproviderxcols dcrptproviderxcols) {
      _dcrptproviderxcols = dcrptproviderxcols;
    }

    public RptProviderColumn() : this(new global::FenteLor.dcrptproviderxcols()) { }

    public long TemplateFieldNum {
      get { return _dcrptproviderxcols.dctemplatefldnum; }
      set { _dcrptproviderxcols.dctemplatefldnum = value; }
    }

    public string RptColumnID {
      get { return _dcrptproviderxcols.rptcolumnid; }
      set { _dcrptproviderxcols.rptcolumnid = value; }
    }

    public DataProviderColumnMode ColumnMode {
      get { return (DataProviderColumnMode)_dcrptproviderxcols.columnmode; }
      set { _dcrptproviderxcols.columnmode = (int)value; }
    }

    public long Sequence {
      get { return _dcrptproviderxcols.seqnum; }
      set { _dcrptproviderxcols.seqnum = value; }
    }

    public string ColumnAlias {
      get { return _dcrptproviderxcols.columnalias; }
      set { _dcrptproviderxcols.columnalias = value; }
    }

    public long Flags {
      get { return _dcrptproviderxcols.flags; }
      set { _dcrptproviderxcols.flags = value; }
    }

    public LogicalOperator LogicalOperator {
      get { return Utilities.GetLogicalOperator(Flags); }
      set { Flags = Utilities.SetLogicalOperator(Flags, value); }
    }

    public BinaryOperator BinaryOperator {
      get { return Utilities.GetBinaryOperator(Flags); }
      set { Flags = Utilities.SetBinaryOperator(Flags, value); }
    }

    /// <summary>
    /// Only EXP_INPUT columns can be converted, and any other mode throws
    /// InvalidOperationException. Sequence is narrowed to int, and ColumnAlias is parsed back into
    /// a value of dataType.
    /// </summary>
    public InputParameter ToInputParameter(global::Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType){
      if (ColumnMode != DataProviderColumnMode.EXP_INPUT) {
        throw new InvalidOperationException("Can't convert this RptProviderColumn to an InputParameter, wrong column mode");
      }
      return new InputParameter(RptColumnID, dataType) {
        BinaryOperator = BinaryOperator,
        LogicalOperator = LogicalOperator,
        OrderNumber = (int)Sequence,
        Value = Utilities.ConvertStringToValue(dataType, ColumnAlias)
      };
    }

    /// <summary>
    /// TemplateFieldNum keeps the new record's value, and setting each operator rewrites Flags in
    /// turn.
    /// </summary>
    public static RptProviderColumn FromInputParameter(IInputParameter inputParameter) {
      return new RptProviderColumn {
        ColumnMode = DataProviderColumnMode.EXP_INPUT,
        BinaryOperator = inputParameter.BinaryOperator,
        LogicalOperator = inputParameter.LogicalOperator,
        Sequence = inputParameter.OrderNumber,
        RptColumnID = inputParameter.ID,
        ColumnAlias = Utilities.ConvertValueToString(inputParameter.DataType, inputParameter.Value),
      };
    }

    /// <summary>
    /// Output columns carry no operators and no value: flags are zero and the alias is empty.
    /// </summary>
    public static RptProviderColumn FromOutputColumnID(string outputColumnID, long sequence) {
      return new RptProviderColumn {
        ColumnMode = DataProviderColumnMode.EXP_OUTPUT,
        Flags = 0,
        Sequence = sequence,
        RptColumnID = outputColumnID,
        ColumnAlias = string.Empty,
      };
    }

    /// <summary>
    /// Equality uses only the mode, template field, sequence and column ID; Flags and ColumnAlias
    /// are ignored, so two columns that differ only in filter value are equal.
    /// </summary>
    public override bool Equals(object obj) {
      RptProviderColumn other = obj as RptProviderColumn;

      if (other == null) {
        return false;
      }

      return this.ColumnMode == other.ColumnMode &&
        this.TemplateFieldNum == other.TemplateFieldNum &&
        this.Sequence == other.Sequence &&
        this.RptColumnID == other.RptColumnID;
    }

    /// <summary>
    /// Combines the same four fields as Equals; for a mode hashing to 1, field 0 and sequence 2,
    /// the steps give 222, 3774 and 64160, then 1090720 plus the column ID's hash. RptColumnID must
    /// not be null here.
    /// </summary>
    public override int GetHashCode() {
      int hash = 17;

      return (((hash * 13 + this.ColumnMode.GetHashCode()) * 17
        + this.TemplateFieldNum.GetHashCode()) * 17
        + this.Sequence.GetHashCode()) * 17
        + this.RptColumnID.GetHashCode();
    }
  }
}
