/*
 * Parses an aggregate block's comma-separated list into aggregate variables registered on the
 * parent block. On each Execute it passes the current source object to every listed name that
 * resolves to an aggregate variable.
 */
using System;
using System.Collections.Generic;


namespace Meldanix.WorkView.Core.ReportProcessor
{
	internal class Aggregates : TemplateBlock
	{
		List<string> _aggreateVarNames = new List<string>();

		internal Aggregates( TemplateBlock parent, string blockParameters)
			: base(parent, MacroType.Aggregate, blockParameters){
				initialize();
		}

		private void initialize(){

			// Each entry has the form prefix:source as name and is lowercased first; e.g.
			// "Max:Amount as Top" gives source "amount", name "top", kind Max. The " as " split
			// runs before the ':' split, so the prefix comes from the source side.
			var varParts = _blockDetail.Split(',');
			foreach(var fullName in varParts){
				var name = fullName.Trim().ToLower();
				string prefix = "";
				string source = name;
				string asName = name;
				int asSplit = name.IndexOf(" as ");
				if(asSplit != -1){
					source = name.Substring(0, asSplit);
					asName = name.Substring(asSplit+4);
				}
				int pos = source.IndexOf(':');
				if(pos != -1){
					prefix = source.Substring(0, pos);
					source = source.Substring(pos+1);
				}
				_parent.AddVariable(new AggregateVariable(_rptProcessor, asName, source, getAggregateType(prefix)));
				this._aggreateVarNames.Add(asName);
			}
		}

		protected internal override void Execute( object sourceObject ){
			foreach(var aggregateVarName in _aggreateVarNames){
				// Names that are missing or do not resolve to an aggregate variable are skipped.
				var aggregateVar = this.GetVariable( sourceObject, aggregateVarName, true ) as AggregateVariable;
				if(aggregateVar != null){
					aggregateVar.Aggregate(sourceObject);
				}
			}
		}

		private AggregateType getAggregateType(string prefix){

			switch(prefix){
				case "minnz":
				case "minimumnz":
					return AggregateType.MinNZ;
				case "min":
				case "minimum":
					return AggregateType.Min;
				case "max":
				case "maximum":
					return AggregateType.Max;
				case "average":
				case "avg":
					return AggregateType.Average;
				// No prefix, or one not listed above, yields Accumulator, a running sum.
				default:
					return AggregateType.Accumulator;
			}
		}
	}
}
