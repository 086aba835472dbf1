/*
 * Declares variables in the parent block from a comma-separated list, on first execution parsing
 * each entry as name[n], name=expression or a plain name; later executions clear the same
 * variables.
 */
using System;
using Meldanix;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// Specifies one or more variables (comma-separated) that should be in any scope.
	/// </summary>
	internal class Variables : TemplateBlock
	{
		private bool _handled = false;
		private string[] _variableNames;
		internal Variables( TemplateBlock parent, string blockParameters )
			: base( parent, MacroType.Variables, blockParameters )
		{ }

		protected internal override void Execute( object sourceObject )
		{
			if ( !_handled )
			{
				_handled = true;
				// Names are trimmed and lowercased, so Total and total are the same variable.
				_variableNames = _blockDetail.Split( ',' );
				for ( int ixVariable = 0; ixVariable < _variableNames.Length; ixVariable++ )
					_variableNames[ ixVariable ] = _variableNames[ ixVariable ].Trim().ToLower();

				foreach ( string variableName in _variableNames )
				{
					int defnFound = variableName.IndexOf( '[' );
					int assignFound = variableName.IndexOf( '=' );
					// A '[' at position 0 does not make an array; items[3] creates items holding
					// three Variables named 0, 1 and 2, and a non-numeric size throws.
					if ( defnFound > 0 )
					{
						string baseVariableName = variableName.Substring( 0, defnFound );
						long arraySize = Convert.ToInt64( getBetween( variableName, '[', ']' ) );
						Variable baseVariable = new Variable( baseVariableName );
						_parent.AddVariable( baseVariable );

						Variable[] theArray = new Variable[ arraySize ];
						baseVariable.Value = theArray;
						for ( int ixArrayMember = 0; ixArrayMember < arraySize; ixArrayMember++ )
						{
							theArray[ ixArrayMember ] = new Variable( ixArrayMember.ToString() );
						}
					}
					else if ( assignFound > 0 )
					{
						// The variable is added before the Assignment runs, so the full text such
						// as count=5 assigns into it at once.
						string asnVariableName = variableName.Substring( 0, assignFound ).Trim();
						Variable baseVariable = new Variable( asnVariableName );
						_parent.AddVariable( baseVariable );
						Assignment asn = new Assignment( _parent, variableName );
						asn.Execute( sourceObject );
					}
					else
						_parent.AddVariable( new Variable( variableName ) );
				}
			}
			else
			{
				foreach ( string variableName in _variableNames )
				{
					// Lookup uses the stored entry text, and entries that are not found are
					// skipped.
					Variable var = _parent.GetVariable( sourceObject, variableName.ToLower(), false );
					if ( var != null )
						var.Clear();
				}
			}
		}
	}
}
