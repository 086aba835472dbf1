using System;
using Meldanix;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// SurpentineColumnSettings is a block that sets internal configuration use variables within
	/// ReportProcessor or its friendly code with regards to surpentine column handling.
	/// 
	/// Parameters:
	/// 
	/// Mode ::= Columns | VerticalGroupingWithColumns | Traditional
	/// VerticalGroup ::= an arbitrary number, specifying the number of vertical objects to be displayed to a column
	/// </summary>
	internal class SurpentineColumnSettings : TemplateBlock
	{
		internal SurpentineColumnSettings( TemplateBlock parent, string macro, string blockParameters)
			: base( parent, MacroType.SurpentineColumnsBlock, blockParameters )
		{
			parseForParameters( macro );
		}

		private bool SubBlocksExtracted { get; set; }
		internal TemplateBlock Header { get; private set; }
		internal TemplateBlock Footer { get; private set; }

		protected internal override void Execute( object sourceObject )
		{
			_rptProcessor.SurpentineColumnSettings = this;
			long vGroup = 0;
			if ( _valueParts.Length > 1 )
				vGroup = Convert.ToInt64( _valueParts[ 1 ] );
			_rptProcessor.SetSurpentineColumnMode(
				Convert.ToInt64( _settingValue ), vGroup );

			if ( !SubBlocksExtracted )
			{
				SubBlocksExtracted = true;
				TemplateBlockList tbl = ExtractComponentsOfType( MacroType.Header );
				if ( tbl.Count > 0 )
					this.Header = tbl[ 0 ];

				tbl = ExtractComponentsOfType( MacroType.Footer );
				if ( tbl.Count > 0 )
					this.Footer = tbl[ 0 ];
			}
		}

	}
}
