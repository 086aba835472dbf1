using System.Collections.Generic;
using System.Text;
using Meldanix;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// ControlBreakSet is a List of ControlBreakBlocks, that are also blocks.
	/// They execute over a list of items, stopping execution when objects trigger
	/// the inner-most control break fields.  At this point the code checks the other
	/// break levels to see if they also broke, and if so an accumulation/formatting/reset
	/// cycle is executed.
	/// </summary>
	internal class ControlBreakSet : List<ControlBreakBlock>
	{
		private ReportProcessor _parentProcessor;
		private StringBuilder _sb;
		private object _previousObject = null;

		internal ControlBreakSet( ReportProcessor parentProcessor, StringBuilder sb )
		{
			_parentProcessor = parentProcessor;
			_sb = sb;
		}

		internal void Reset()
		{
			_previousObject = null;
		}

		private void Aggregate( object obj )
		{
			if ( Count == 0 )
				return;
			ControlBreakBlock innerMost = this[ Count - 1 ];

			foreach ( Variable var in innerMost.Variables.Values )
			{
				AggregateVariable aggregateVar = var as AggregateVariable;
				if ( aggregateVar != null )
					aggregateVar.Aggregate( obj );
			}
			innerMost.TickCounter();
		}

		//
		// CheckForBreaks is called after objects are read to check for control break conditions.
		// A simple loop through the control break conditions that are active is executed.  The
		// first break level that detects a change in the broken-on attribute value is set, then
		// downstream break levels are also considered.  In each case a reference is maintained
		// of the last object read; when a break is detected, the appropriate headers, footers,
		// aggregate value, and other information is injected with this previous object.
		//
		internal bool CheckForBreaks( object obj )
		{
			if ( Count == 0 )
				return false;
			bool wasBreakEncountered = false;
			ControlBreakBlock breakOn = null;

			if ( obj != null )
			{
				foreach ( ControlBreakBlock cbBlock in this )
				{
					object sourceValue = cbBlock.getSourceValue( obj );
					if ( ( cbBlock.CurrentValue == null )
						|| ( sourceValue.ToString() != cbBlock.CurrentValue.ToString() ) )
					{
						breakOn = cbBlock;
						break;
					}
				}
				if ( ( breakOn != null ) && ( _previousObject != null ) )
					ProcessFooters( breakOn, _previousObject );
				Aggregate( obj );

				if ( breakOn != null )
				{
					ProcessHeaders( breakOn, obj );
					wasBreakEncountered = true;
				}
			}
			else
			{
				ProcessFooters( null, _previousObject );
				wasBreakEncountered = true;
			}
			_previousObject = obj;
			return wasBreakEncountered;
		}

		private object getAttributeValue( IObject obj, string source )
		{
			return obj.GetAttributeValueBy( source, false );
		}

		private void ProcessFooters( ControlBreakBlock breakOn, object obj )
		{
			int ixBreakOn = ( breakOn == null ) ? 0 : IndexOf( breakOn );
			for ( int ixForward = Count - 1; ixForward >= ixBreakOn; ixForward-- )
			{
				ControlBreakBlock crntCBB = this[ ixForward ];
				crntCBB.ProcessFooter
					( _parentProcessor, _sb, obj );
				if ( ixForward > 0 )
					this[ ixForward - 1 ].AppendAggregateValues( crntCBB );
				crntCBB.ResetAggregates();
			}
		}

		private void ProcessHeaders( ControlBreakBlock breakOn, object obj )
		{
			int ixBreakOn = IndexOf( breakOn );

			for ( int ixForward = ixBreakOn; ixForward < Count; ixForward++ )
				this[ ixForward ].ProcessHeader
					( _parentProcessor, _sb, obj );
		}

		internal void ExecuteFinalFooters()
		{
			if ( _previousObject != null )
				ProcessFooters( null, _previousObject );
		}
	}
}
