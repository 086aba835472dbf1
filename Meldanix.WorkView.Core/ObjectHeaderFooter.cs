/*
 * Exposes a row of rmobjheadfoot, a header or footer definition tied to a WorkView class, as typed
 * properties. Every property reads or writes the row directly. Enum-typed properties are stored as
 * long and cast on each access, and the owning IClass is looked up on demand through the class
 * provider.
 */
using FenteLor;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    public class ObjectHeaderFooter : BasicDataObjectContainer<rmobjheadfoot>, IObjectHeaderFooter
    {
        private readonly IClassProvider _classProvider;

        public ObjectHeaderFooter(
            string dataSourceName,
            rmobjheadfoot dObj,
            IClassProvider classProvider)
            : base(dObj)
        {
            this.DataSourceName = dataSourceName;
            _classProvider = classProvider;
        }

        public string DataSourceName { get; private set; }

        public long ID
        {
            get { return this.DataObject.objheadfootid; }
            set { this.DataObject.objheadfootid = value; }
        }

        public long ClassId
        {
            get { return this.DataObject.classid; }
            set { this.DataObject.classid = value; }
        }

        public string Name
        {
            get { return this.DataObject.rmname; }
            set { this.DataObject.rmname = value; }
        }

        public long Sequence
        {
            get { return this.DataObject.sequenceid; }
            set { this.DataObject.sequenceid = value; }
        }

        /// <summary>
        /// The stored long is cast to the enum unchecked, so a number with no matching member comes
        /// back as an unnamed enum value.
        /// </summary>
        public HeaderFooterType Type
        {
            get { return (HeaderFooterType)this.DataObject.rmobjtype; }
            set { this.DataObject.rmobjtype = (long)value; }
        }

        public string Color
        {
            get { return this.DataObject.rmobjcolor; }
            set { this.DataObject.rmobjcolor = value; }
        }

        public HeaderFooterRuleType RuleType
        {
            get { return (HeaderFooterRuleType)this.DataObject.ruletype; }
            set { this.DataObject.ruletype = (long)value; }
        }

        public long FilterId
        {
            get { return this.DataObject.filterid; }
            set { this.DataObject.filterid = value; }
        }

        public string DottedAddress
        {
            get { return this.DataObject.dottedaddress; }
            set { this.DataObject.dottedaddress = value; }
        }
        /// <summary>
        /// Same cast rule as Type and RuleType: the operator is kept in the row as a long.
        /// </summary>
        public wvOperator Operator
        {
            get { return (wvOperator)this.DataObject.rmoperator; }
            set { this.DataObject.rmoperator = (long)value; }
        }

        public string Value
        {
            get { return this.DataObject.rmobjvalue; }
            set { this.DataObject.rmobjvalue = value; }
        }

        public long Flags
        {
            get { return this.DataObject.flags; }
            set { this.DataObject.flags = value; }
        }

        /// <summary>
        /// Not cached: each read calls the class provider with the current ClassId, so changing
        /// ClassId changes which class is returned.
        /// </summary>
        public IClass Class => _classProvider.FromID(DataSourceName, this.ClassId);
    }
}
