/*
 * Describes one keyword condition for a dynamic query: an ID, a name and a value, plus an
 * operator, a relation and range and filter flags.
 */
using Meldanix.Integrations.GIS.Models;
using Meldanix.Keywords;

namespace Meldanix.Integrations.GIS.Models
{
	public class DynamicQueryKeyword
    {
        public DynamicQueryKeyword()
        {
            KeyOp = KeywordOperator.Contains;
            KeyRel = KeywordRelation.And;
        }

        public DynamicQueryKeyword(long id, string name, string keyValue)
        {
            Name = name;
            KeyValue = keyValue;
            ID = id;
            KeyOp = KeywordOperator.Contains;
            KeyRel = KeywordRelation.And;
        }

        /// <summary>
        /// Operator, relation and flags have private setters, so only this constructor sets them;
        /// the shorter constructors always use Contains and And and leave both flags false.
        /// </summary>
        public DynamicQueryKeyword(long id, string name, string keyValue, KeywordOperator keyOp, KeywordRelation keyRel,  bool isRangeQuery, bool isFilterKeyword = false)
        {
            Name = name;

            ID = id;
            KeyValue = keyValue;
            KeyOp = keyOp;
            KeyRel = keyRel;
            IsRangeKeyword = isRangeQuery;
            IsFilterKeyword = isFilterKeyword;
        }

        public long ID { get; set; }

        public string Name { get; set; }

        public string KeyValue { get; set; }

        public KeywordOperator KeyOp { get; private set; }

        public KeywordRelation KeyRel { get; private set; }

        public bool IsRangeKeyword { get; private set; }

        public bool IsFilterKeyword { get; private set; }
    }
}
