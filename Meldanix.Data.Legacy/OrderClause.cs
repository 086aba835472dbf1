/*
 * Collects sort columns with their directions in the order they are added, then writes them as an
 * ORDER BY clause into the current string segment of a QueryGenerationContext. Every Add overload
 * ends in the (string, OrderType) overload, and the Add methods together with IEnumerable let an
 * order be written as a collection initializer.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Legacy
{
    [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
	public sealed class OrderClause : System.Collections.IEnumerable
	{
        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        private struct OrderItem
		{
            public String columnName;
            public OrderType order;
		}

		/// <summary>
		/// Insertion order is the output order, and duplicates are kept, so a column added twice is
		/// written twice.
		/// </summary>
		private List<OrderItem> _list;

        // Lets an order be written as a collection initializer: { column, ... }.
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _list.GetEnumerator();

        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public OrderClause()
		{
            // Three is only the starting capacity; the list grows as needed.
            _list = new List<OrderItem>(3);
		}

        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public OrderClause( string columnName, OrderType type ) : this()
        {
            Add( columnName, type );
        }

        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public void Add( string columnName, OrderType type )
		{
			OrderItem item = new OrderItem();
			item.columnName = columnName;
			item.order = type;

			_list.Add( item );
		}

        /// <summary>
        /// Takes the sort direction of Meldanix.Data, which the plan review callers pass.
        /// </summary>
        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public void Add( string columnName, Meldanix.Data.OrderType type )
        {
            // Only Ascending maps to Ascending; any other value becomes Descending.
            Add( columnName, type == Meldanix.Data.OrderType.Ascending ? OrderType.Ascending : OrderType.Descending );
        }

        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public void Add( string columnName )
        {
            // With no direction given, the column sorts ascending, so an initializer of { "a", "b"
            // } sorts both ascending.
            Add( columnName, OrderType.Ascending );
        }

        [Obsolete( "This class has been deprecated. See StaticQuery or DynamicQuery in Meldanix.Data for similar functionality." )]
        public bool IsEmpty
		{
			get
			{
				// True exactly when AppendClause would write nothing.
				return _list.Count == 0;
			}
		}

		/// <summary>
		/// Writes nothing for an empty list, so callers can append unconditionally.
		/// </summary>
		internal void AppendClause( QueryGenerationContext co )
		{
            if ( _list.Count > 0 )
            {
                // The leading space separates the clause from whatever the current segment already
                // holds, so no trailing space is needed in earlier text.
                co.Builder.Append( " ORDER BY " );

                for ( int i = 0; i < _list.Count; i++ )
                {
                    if ( i > 0 )
                    {
                        // The separator is written before every item except the first, so none
                        // trails the last item.
                        co.Builder.Append( ", " );
                    }

                    OrderItem curItem = _list[i];
                    // Column names are written verbatim and unquoted. Each item ends with a space,
                    // so two items give " ORDER BY a ASC , b DESC ".
                    co.Builder.Append( curItem.columnName ).Append( " " ).Append( curItem.order == OrderType.Ascending ? "ASC" : "DESC" ).Append( " " );
                }
            }
		}
	}
}
