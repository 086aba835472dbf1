/*
 * Stores a user's layout for one object, keyed by type and key, pointing to a blob and stamped
 * with its last update.
 */
namespace Meldanix.WorkView
{
    using System;
    using FenteLor;

    public interface IUserLayoutSettings : IDataObjectContainer<rmuserlayoutsettings>
    {
        long BlobNum { get; set; }                                     
        DateTime LastUpdated { get; set; }                                        
        LayoutType LayoutType { get; }                                      
        long ObjectKey { get; }                                              
        ObjectType ObjectType { get; }                                     
        long UserNum { get; }

        /// <summary>
        /// Returns the configuration as an XML string.
        /// </summary>
        string GetConfigurationXMLString();
    }
}
