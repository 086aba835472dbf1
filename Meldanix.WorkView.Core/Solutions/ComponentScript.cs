/*
 * Exposes one stored component script record, with each property mapped onto a field of the
 * wrapped rmcomponentscript object. EventType is converted between the enum and a long, and only
 * derived types can set it. Flags can only be read here; ComponentManager compares it with the
 * Rule and JavaScript flag values to decide how ScriptText is emitted.
 */
using Meldanix.WorkView.Extensions;
namespace Meldanix.WorkView.Core.Solutions
{
    internal class ComponentScript : BasicDataObjectContainer<FenteLor.rmcomponentscript>, Meldanix.WorkView.Solutions.IComponentScript
    {        
        /// <summary>
        /// The constructor is internal and takes an existing data object, so scripts are only built
        /// from records that are already loaded.
        /// </summary>
        internal ComponentScript(string dataSourceName, FenteLor.rmcomponentscript dataObject)
            : base(dataObject)
        {
            this.DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }
		
        public long ID
        {
            get
            {
                return this.DataObject.rmcomponentscriptid;
            }
            set
            {
                this.DataObject.rmcomponentscriptid = value;
            }
        }

        public long ComponentID
        {
            get
            {
                return this.DataObject.rmcomponentid;
            }
            set
            {
                this.DataObject.rmcomponentid = value;
            }
        }

        public ComponentScriptEventType EventType
        {
            get
            {
                return (ComponentScriptEventType) this.DataObject.eventtype;
            }
            protected set
            {
                this.DataObject.eventtype = (long)value;
            }
        }

        /// <summary>
        /// This holds JavaScript source or a rule ID, depending on Flags.
        /// </summary>
        public string ScriptText
        {
            get
            {
                return this.DataObject.scripttext;
            }
            set
            {
                this.DataObject.scripttext = value;
            }
        }

        /// <summary>
        /// There is no setter, so the flags can only change through the underlying data object.
        /// </summary>
        public long Flags
        {
            get
            {
                return this.DataObject.flags;
            }
        }
    }
}
