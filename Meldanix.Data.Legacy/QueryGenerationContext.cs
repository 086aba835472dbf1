/*
 * Builds a query as a linked chain of items: text and parameter values gather in the current
 * string item, and other items, such as LIKE comparisons, are spliced in between string items.
 * Builder and Values always address the string item at the end of the chain, and RootQueryItem
 * gives the start of the chain for walking it afterwards.
 */
using Meldanix.Data.Database;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Data.Legacy
{
    internal sealed class QueryGenerationContext
    {
        private QueryItem _currentQueryItem;
        private QueryItem _rootItem;

        private QueryStringItem _currentStringItem;

        internal AliasMap AliasMap { get; set; }

        internal QueryGenerationContext(OnBaseDatabase database)
        {
            _currentStringItem = new QueryStringItem();
            _rootItem = _currentStringItem;
            _currentQueryItem = _currentStringItem;
            Database = database;
        }

        internal void CompactStringAndAddQueryItem(QueryItem qi)
        {
            // Links qi after the current string item and opens a new string item after qi, so text
            // written next comes after it; for example, "a LIKE " is followed by the like item and
            // then an empty string item.
            _currentQueryItem.NextItem = qi;
            _currentStringItem = new QueryStringItem();
            qi.NextItem = _currentStringItem;
            _currentQueryItem = _currentStringItem;
        }

        internal StringBuilder Builder { get { return _currentStringItem.Builder; } }

        internal OnBaseDatabase Database { get; private set; }

        internal List<ParameterInfo> Values { get { return _currentStringItem.Values; } }

        internal void AddWhereValue( Operator op, DataType dataType, long length, object value )
        {
            switch ( op )
            {
                case Operator.Like:
                case Operator.LikeNoWildCards:
                    CompactStringAndAddQueryItem( new QueryLikeItem( dataType, value, DBUtils.LikeClauseOptions.DoNotEscapeSingleQuotes ) );
                    break;

                default:
                    if ( value == null )
                    {
                        // A null value becomes a parameter flagged as dynamic with no value, while
                        // any other value is stored in its parameter.
                        AddDynamicValue( dataType, length );
                    }
                    else
                    {
                        AddValue( dataType, length, value );
                    }
                    break;
            }
        }

        private void AddValue( DataType type, long columnLength, object value )
        {
            ParameterInfo parameter = new ParameterInfo( type, columnLength, value, false, false );
            _currentStringItem.Values.Add( parameter );
        }

        private void AddDynamicValue( DataType type, long columnLength )
        {
            ParameterInfo parameter = new ParameterInfo( type, columnLength, null, true, false );
            _currentStringItem.Values.Add( parameter );
        }

        internal QueryItem RootQueryItem
        {
            get {return _rootItem;}
        }

    }
}
