/*
 * Stores one typed setting value for a user and object in a data source; every member except the
 * data source name is settable.
 */
namespace Meldanix.WorkView
{
    using System;
    using FenteLor;

    public interface IUserSettings : IDataObjectContainer<rmusersettings>
    {
        string DataSourceName { get; }
        long Flags { get; set; }
        long ObjectKey { get; set; }
        ObjectType ObjectType { get; set; }
        string SettingType { get; set; }
        string SettingValue { get; set; }
        long UserNum { get; set; }
    }
}
