/*
 * Applies one named report setting to the owning report processor when executed. The constructor
 * reads the value into two flags: any non-empty value clears _bDefault, off or no in any case sets
 * _bOff, and on or yes restores _bDefault; with no value the flags stay at default on and not off.
 * Execute then switches on the setting name and writes to the processor, and names it does not
 * list do nothing.
 */
using System;
using Meldanix;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// Setting is a block that sets internal configuraiton use variables within ReportProcessor or its friendly code.
	/// </summary>
	internal class Setting : TemplateBlock
	{
		private bool _bOff;
		private bool _bDefault = true;

		internal Setting( TemplateBlock parent, string macro, string blockParameters )
			: base( parent, MacroType.Setting, blockParameters )
		{
			parseForParameters( macro );
			if ( Meldanix.StringUtils.IsNotNullOrEmpty( _settingValue ) )
			{
				string test = _settingValue.ToLower();

				_bDefault = false;
				if ( test == "off"
					|| test == "no" )
					_bOff = true;
				if ( test == "on"
					|| test == "yes" )
					_bDefault = true;
			}
		}

		protected internal override void Execute( object sourceObject )
		{
			IApplication appForInteraction;
			switch( _settingName )
			{
				case ("truncatetext"):
					// Off inverts the processor's default rather than forcing false.
					_rptProcessor.TruncateHTMLText = ( _bOff ? !_rptProcessor.DefaultTruncateHTMLText : _rptProcessor.DefaultTruncateHTMLText );
					break;
				case ("maximumresults"):
					// Example: off gives long.MaxValue, no value or on/yes gives the default, and
					// 50 gives 50 through Convert.ToInt64, which throws on non-numeric text.
					_rptProcessor.MaximumHTMLFilterResults = ( _bOff ? long.MaxValue : ( _bDefault ? _rptProcessor.DefaultMaximumHTMLFilterResults : Convert.ToInt64( _settingValue ) ) );
					break;
				case ("condensewhitespace"):
					_rptProcessor.CondenseWhiteSpace = !_bOff;
					break;
				case ("attachtoobject"):
					// AttachToObject is set in both branches; a value also names the document
					// attribute.
					if ( Meldanix.StringUtils.IsNotNullOrEmpty( _settingValue ) )
					{
						_rptProcessor.DocumentAttributeName = _settingValue;
						_rptProcessor.AttachToObject = true;
					}
					else
						_rptProcessor.AttachToObject = true;
					break;
				case ("savedocidto"):
				case ("savedocumentidto"):
					_rptProcessor.DocumentIDPropertyName = _settingValue;
					break;
				case ("documenttypename"):
				case ("saveasdocumenttype"):
					// not checking until document creation
					_rptProcessor.DocumentTypeName = _settingValue;
					break;
				case ("revisabledocumenttypename"):
				case ("reviseasdocumenttype"):
					// not checking until document creation
					_rptProcessor.DocumentTypeName = _settingValue;
					_rptProcessor.StoreAsRevision = true;
					break;
				case ("keyword"):
				case ("keywordvalue"):
					// The text is split at the first '=', so Dept = @dept gives the name Dept and
					// a resolved value; text with no '=' is ignored.
					int ixKeyEquals = _settingValue.IndexOf( '=' );
					if ( ixKeyEquals != -1 )
					{
						string keywordName  = _settingValue.Substring( 0, ixKeyEquals ).Trim();
						string keywordValue = _settingValue.Substring( ixKeyEquals + 1 ).Trim();

						keywordValue = resolveValue( sourceObject, keywordValue );
						_rptProcessor.GetKeywordCollection()[ keywordName ] = keywordValue;
					}
					break;
				case ("datemathunits"):
					// An empty value selects Days; an unknown unit name throws.
					if ( !Meldanix.StringUtils.IsNotNullOrEmpty( _settingValue ) )
						_rptProcessor.DateMathUnits = DateMathUnits.Days;
					else
					{
						switch ( _settingValue.ToLower() )
						{
							case ("days"):
								_rptProcessor.DateMathUnits = DateMathUnits.Days;
								break;
							case ("years"):
								_rptProcessor.DateMathUnits = DateMathUnits.Years;
								break;
							case ("months"):
								_rptProcessor.DateMathUnits = DateMathUnits.Months;
								break;
							case ("hours"):
								_rptProcessor.DateMathUnits = DateMathUnits.Hours;
								break;
							case ("minutes"):
								_rptProcessor.DateMathUnits = DateMathUnits.Minutes;
								break;
							case ("seconds"):
								_rptProcessor.DateMathUnits = DateMathUnits.Seconds;
								break;
							case ("milliseconds"):
								_rptProcessor.DateMathUnits = DateMathUnits.Milliseconds;
								break;
							case ("ticks"):
								_rptProcessor.DateMathUnits = DateMathUnits.Ticks;
								break;
							default:
								throw new Exception( "Invalid DateMathUnits specified: " + _settingValue );
						}
					}
					break;
				case ("application"):
					// An application name the provider cannot find throws instead of keeping the
					// previous application.
					appForInteraction = _rptProcessor.ProviderAccess.ApplicationProvider.FromName( Session.DataSourceName, _settingValue );
					if ( appForInteraction == null )
						throw new Exception( "Invalid Application specified: " + _settingValue );
					_rptProcessor.Application = appForInteraction;
					break;
				// SQLQueryBlock reads these settings itself when it starts a query.
				case ("addsqlparameter"):
					// handled in called-out action
					break;
				case ("useequationprocessor"):
					// The flag is set through the Assignment type, not on this processor, so it is
					// not scoped to this report.
					Assignment.UseEquationProcessor = ( _bOff ? false : true );
					break;
			}
		}

	}
}
