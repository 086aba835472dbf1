using System;
using Meldanix;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// SwitchBlock is a block that provides a set of comparison evaluations, casting to a
	/// switched-on object's clauses.
	/// </summary>
	internal class SwitchBlock : TemplateBlock
	{
		protected TemplateBlockList _caseBlocks;
		protected TemplateBlockList _defaultBlocks;

		internal SwitchBlock( TemplateBlock parent, string macro, string blockParameters )
			: base( parent, MacroType.Switch, blockParameters )
		{
			_blockDetail = _blockDetail.Trim();
			parseForParameters( macro );
		}

		internal string SwitchOnExpression { get; set; }

		protected internal override void Execute( object sourceObject )
		{
			if ( _caseBlocks == null )
			{
				_defaultBlocks = ExtractComponentsOfType( MacroType.Default );
				if ( _defaultBlocks.Count > 1 )
					throw new Exception( "Switch Block can contain only one Default Block" );

				_caseBlocks = ExtractComponentsOfType( MacroType.Case );
			}

			string switchTester = resolveValue( sourceObject, ValueParts[ 0 ] );
			SwitchOnExpression = "\"" + switchTester + "\"";
			// first 'true' case wins; the default block runs only when no case matched
			foreach ( CaseBlock caseBlock in _caseBlocks )
			{
				if ( caseBlock.ConditionIsTrue( sourceObject ) )
				{
					caseBlock.Execute( sourceObject );
					return;
				}
			}
			if ( _defaultBlocks.Count > 0 )
			{
				_defaultBlocks[ 0 ].Execute( sourceObject );
			}
		}
	}
}
