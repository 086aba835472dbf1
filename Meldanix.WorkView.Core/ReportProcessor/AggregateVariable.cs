/*
 * Folds values read from report source objects into one running result per variable, using decimal
 * or long arithmetic depending on the current value and the incoming text. The Aggregates block
 * creates each variable with its aggregate kind and calls Aggregate on every Execute. Aggregate
 * asks the report processor for the text at Source and hands it to AppendValue, which updates
 * Value in place.
 */
using System;
using System.Data;


namespace Meldanix.WorkView.Core.ReportProcessor
{
	public class AggregateVariable : Variable, ICloneable
	{
		protected ReportProcessor _rptProcessor;
		
		internal AggregateVariable(ReportProcessor rptProcessor, string name, string source, AggregateType aggregateType = AggregateType.None, object initialValue = null )
			: base(name, source, initialValue)
		{
			this.AggregateType = aggregateType;
			_rptProcessor = rptProcessor;
		}

		public bool IsAggregate
		{
			get{ return AggregateType != AggregateType.None; }
		}

		internal AggregateType AggregateType{ get;set; }

		/// <summary>
		/// The copy keeps the same report processor, name, source, aggregate kind and current
		/// Value, so a clone taken mid-run continues from that running result.
		/// </summary>
		public object Clone()
		{
			return new AggregateVariable(_rptProcessor, Name, Source, AggregateType, Value);
		}

		internal void AppendValue(object sourceValue){

			// Null input becomes an empty string, which both branches below read as zero.
			string value = sourceValue==null?"":(sourceValue.ToString());
			
			// Decimal arithmetic is used once Value already holds a decimal or the text contains a
			// dot. Example: Value is 5 (long) and the text is "2.5" under Accumulator, so Value
			// becomes 7.5M; a later "3" still takes this branch and gives 10.5M.
			if(this.Value is Decimal || value.IndexOf('.') != -1){
				var dValue = StringUtils.IsNotNullOrEmpty(value)?Convert.ToDecimal(value):0.0M;
				switch(this.AggregateType){
					case AggregateType.MinNZ:	//Min Non-Zero aggregate function
						// MinNZ skips empty text and any value within the tiny tolerance of zero,
						// so zeros never become the minimum.
						if(StringUtils.IsNotNullOrEmpty(value) && Math.Abs(dValue) > 0.000000000001M){
							if(this.Value == null || this.Value is string){
								this.Value = dValue;
							} else {
								this.Value = Math.Min(Convert.ToDecimal(this.Value), dValue);
							}
						}
						break;
					case AggregateType.Min:		//Min aggregate function
						if(this.Value == null || this.Value is string){
							this.Value = dValue;
						} else {
							this.Value = Math.Min(Convert.ToDecimal(this.Value), dValue);
						}
						break;
					case AggregateType.Max:		//Max aggregate function
						// As with Min, a null or string Value means nothing has been collected yet,
						// so the first value is taken as is.
						if(this.Value == null || this.Value is string){
							this.Value = dValue;
						} else {
							this.Value = Math.Max(Convert.ToDecimal(this.Value), dValue);
						}
						break;
					case AggregateType.Accumulator:
					// Convert.ToDecimal turns a null Value into 0, so the first sum starts from
					// zero; a string Value is replaced outright.
					case AggregateType.Average:	//Accumulator - can average
						if(this.Value is string){
							this.Value = dValue;
						} else {
							this.Value = Convert.ToDecimal(this.Value) + dValue;
						}
						break;
					case AggregateType.Count:		//Running count
						break;
				}
			} else {
				// Text without a dot is parsed as a whole number; text that Convert.ToInt64 cannot
				// parse throws FormatException here.
				var lValue = StringUtils.IsNotNullOrEmpty(value)?Convert.ToInt64(value):0L;
				switch(AggregateType){
					case AggregateType.MinNZ:	//Min Non-Zero aggregate function
						if(lValue != 0L){
							if(this.Value == null || this.Value is string){
								this.Value = lValue;
							} else {
								this.Value = Math.Min(Convert.ToInt64(this.Value), lValue);
							}
						}
						break;
					case AggregateType.Min:		//Min aggregate function
						if(this.Value == null || this.Value is string){
							this.Value = lValue;
						} else {
							this.Value = Math.Min(Convert.ToInt64(this.Value), lValue);
						}
						break;
					case AggregateType.Max:		//Max aggregate function
						if(this.Value == null || this.Value is string){
							this.Value = lValue;
						} else {
							this.Value = Math.Max(Convert.ToInt64(this.Value), lValue);
						}
						break;
					case AggregateType.Accumulator:
					case AggregateType.Average:	//Accumulator - can average
						if(this.Value is string){
							this.Value = lValue;
						} else {
							this.Value = Convert.ToInt64(this.Value) + lValue;
						}
						break;
					case AggregateType.Count:		//Running count of non-zero items
						break;
				}
			}
		}

		public void Aggregate(object sourceObject ){

			string value = _rptProcessor.GetValue( sourceObject, Source );
			AppendValue(value);
		}
	}
}
