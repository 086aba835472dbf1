/*
 * One join ordering entry: a column, its direction and a function-column flag.
 */
namespace Meldanix.Data.Legacy
{
	internal struct JoinOrderItem
	{   
		public JoinColumn Column; 
		public OrderType Order;
		internal bool IsFunctionColumn;
	}
}
