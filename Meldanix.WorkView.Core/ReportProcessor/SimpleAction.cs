using System;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// Performs a single-line action within the report.
	/// 
	/// SimpleActions are limited, for now, to the creation and filling of Name-Value Maps, via:
	///   {% createnamevaluemap NAMEVAL_MAP_NAME %} creates new NAMEVAL_MAP_NAME map, overwriting if it already exists
	///   {% addtonamevaluemap NAMEVAL_MAP_NAME=>key,amount %} adds key/amount (amount defaults to 1) value to NAMEVAL_MAP_NAME.
	///     If key/amount is not an rp-1.0 report-dynamic key, it is then treated as a metadata request, and that is used.
	///     If the amount is present, but not a numeric value, the value 1 is used.
	///   {% getvaluefrommap NAMEVAL_MAP_NAME=>key,variable %} obtains the value for key from NAMEVAL_MAP_NAME, and inserts it into variable.
	///     If variable is omitted, then the value is inserted into the chunk stream.
	/// </summary>
	internal class SimpleAction : TemplateBlock
	{
		internal SimpleAction( TemplateBlock parent, string macro, string blockParameters )
			: base( parent, MacroType.SimpleAction, blockParameters )
		{
			parseForParameters( macro );
		}

		protected internal override void Execute( object sourceObject )
		{
			switch( _settingName )
			{
				case("createnamevaluemap"):
					_rptProcessor.CreateAggregateNameValueMap( _settingValue.Trim() );
					break;
				case("clearnamevaluemap"):
					_rptProcessor.GetAggregateNameValueMap( _settingValue.Trim() ).Clear();
					break;
				case("addtonamevaluemap"):
					string mapName = _settingValue.Trim();
					if ( _valueParts.Length < 2 || Meldanix.StringUtils.IsNullOrEmpty( _valueParts[ 1 ] ) )
						throw new Exception( "AddToNameValueMap: source data (mapname/key) is required when adding to: " + mapName );
					string sourceValue = _valueParts[ 1 ].Trim();
					AggregateNameValueMap theMap = _rptProcessor.GetAggregateNameValueMap( mapName );
					if ( theMap == null )
						throw new Exception( "Name-Value Map name not found: " + mapName );
					string key = ResolveMetadataValue( sourceObject, sourceValue, true, false ).ToString();
					if ( key == null )
						key = "";
					decimal value = 0.0M;
					if ( _valueParts.Length < 3 || Meldanix.StringUtils.IsNullOrEmpty( _valueParts[ 2 ] ) )
						value = 1.0M;
					else
					{
						string strValue = _valueParts[ 2 ].Trim();
						strValue = ResolveMetadataValue( sourceObject, strValue, true, false ).ToString();
						if ( theMap.ContainsOnlyWholeNumbers && strValue.IndexOf( '.' ) != -1 )
							theMap.ContainsOnlyWholeNumbers = false;
						if ( !decimal.TryParse( strValue, out value ) )
							value = 1.0M;
					}
					theMap.AddDataPointToDataSet( key, value );
					break;
				case("getvaluefrommap"):
					string theMap2 = _settingValue.Trim();
					if ( _valueParts.Length < 2 || Meldanix.StringUtils.IsNullOrEmpty( _valueParts[ 1 ] ) )
						throw new Exception( "GetValueFromMap: source data (mapname/key) is required when getting a value from: " + theMap2 );
					string sourceValue2 = _valueParts[ 1 ].Trim();
					AggregateNameValueMap nvMap = _rptProcessor.GetAggregateNameValueMap( theMap2 );
					if ( nvMap == null )
						throw new Exception( "Name-Value Map name not found: " + theMap2 );
					string key2 = ResolveMetadataValue( sourceObject, sourceValue2, true, false ).ToString();
					if ( key2 == null )
						key2 = "";
					string variableName = null;
					decimal dataPointValue = 0.0M;
					if ( _valueParts.Length >= 3 && Meldanix.StringUtils.IsNotNullOrEmpty( _valueParts[ 2 ] ) )
						variableName = _valueParts[ 2 ];
					nvMap.TryGetValue( key2, out dataPointValue );
					if ( Meldanix.StringUtils.IsNotNullOrEmpty( variableName ) )
						GetVariable( sourceObject, variableName, true ).Value = dataPointValue;
					else
						if ( nvMap.ContainsOnlyWholeNumbers )
							_rptProcessor.sbCurrent.Append( (long)dataPointValue );
						else
							_rptProcessor.sbCurrent.Append( dataPointValue );
					break;
				case("objecttoxml"):
					if ( !( sourceObject is IViewData ) )
						break;
					long flags = 0;
					if (_valueParts.Length > 0)
					{
						flags = Convert.ToInt64(_valueParts[0]);
					}
					var sourceViewData = sourceObject as IViewData;
					_rptProcessor.sbCurrent.Append(sourceViewData.ToExternalXML(flags, -1));
					break;
			}
		}
	}
}
