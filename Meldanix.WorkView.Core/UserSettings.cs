using System;
using Meldanix;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// UserSettings is a data-object wrapper that represents a rmusersettings record.
    /// </summary>
    public class UserSettings : BasicDataObjectContainer<rmusersettings>, IUserSettings, IDataObjectContainer<rmusersettings>
    {
        /// <summary>
        /// Creates a new instance of UserSettings.
        /// </summary>
        /// <param name="dataSourceName">The data source name this object is assoc. with.</param>
        /// <param name="dataObject">The rmusersettings data record that is being attached to.</param>
        public UserSettings(string dataSourceName, rmusersettings dataObject) :
            base(dataObject)
        {
            // The name is checked before assignment, so an instance never holds a null or
            // whitespace data source.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }

        ///<inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        public ObjectType ObjectType
        {
            // The record stores the type as Int64, so the enum is cast in both directions; stored
            // values outside ObjectType's defined members still cast without error.
            get { return (ObjectType)DataObject.rmobjecttype; }
            set { DataObject.rmobjecttype = (Int64)value; }
        }

        /// <inheritdoc />
        public Int64 ObjectKey
        {
            // This property and the ones below read and write the wrapped record directly and keep
            // no copy, so changes show up in DataObject at once.
            get { return DataObject.rmobjectkey; }
            set { DataObject.rmobjectkey = value; }
        }

        /// <inheritdoc />
        public string SettingType
        {
            get { return DataObject.settingtype; }
            set { DataObject.settingtype = value; }
        }

        /// <inheritdoc />
        public Int64 UserNum
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }

        /// <inheritdoc />
        public string SettingValue
        {
            get { return DataObject.rmsettingvalue; }
            set { DataObject.rmsettingvalue = value; }
        }

        /// <inheritdoc />
        public Int64 Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }
    }
}
