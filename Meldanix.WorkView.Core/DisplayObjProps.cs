/*
 * Read-only IDisplayObjProps view over an rmdisplayobjprops row that ties a context, given by type
 * and ID, to a class and a screen. Each property names the column it reads through a
 * DatabaseColumn attribute.
 */
namespace Meldanix.WorkView.Core
{
    using FenteLor;

    using Meldanix.WorkView.Attributes;

    internal class DisplayObjProps : BasicDataObjectContainer<rmdisplayobjprops>, IDisplayObjProps
    {
        internal DisplayObjProps(rmdisplayobjprops dataObject) : base(dataObject)
        {
        }


        #region IDisplayObjProps Members

        [DatabaseColumn("displayobjpropid")]
        public long ID
        {
            get { return DataObject.displayobjpropid; }
        }

        [DatabaseColumn("contexttype")]
        public ContextType ContextType
        {
            // The stored contexttype passes through int before it becomes ContextType. It must
            // match a defined member to give a named value.
            get { return (ContextType)(int)DataObject.contexttype; }
        }

        [DatabaseColumn("contextid")]
        public long ContextID
        {
            get { return DataObject.contextid; }
        }

        [DatabaseColumn("classid")]
        public long ClassID
        {
            get { return DataObject.classid; }
        }

        [DatabaseColumn("screenid")]
        public long ScreenID
        {
            get { return DataObject.screenid; }
        }

        #endregion
    }
}
