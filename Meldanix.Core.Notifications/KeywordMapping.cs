/*
 * Gives read-only typed access to one notificationkw data record, which maps notification
 * keywords, through the data-source-based container base class. The copy constructor copies the
 * six record fields and the data source name into this instance's data object. KeywordMappingList
 * is an empty subclass that gives a concrete list type for these mappings.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.Notifications;

namespace Meldanix.Core.Notifications
{
    public class KeywordMapping : CoreDataObjectContainerDataSourceBased<notificationkw>
    {
        /// <summary>
        /// Because the Obsolete attribute has error set to true, direct calls in code fail to
        /// compile, while creation by reflection still works.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public KeywordMapping()
        { 
        }

        /// <summary>
        /// Copies field by field into this.dataObject, so the new mapping shares no record object
        /// with the source.
        /// </summary>
        public KeywordMapping(KeywordMapping kwMapping)
        {
            this.dataObject.notilistnum = kwMapping.dataObject.notilistnum;
            this.dataObject.keytypenum = kwMapping.dataObject.keytypenum;
            this.dataObject.mappingtype = kwMapping.dataObject.mappingtype;
            this.dataObject.propertyname = kwMapping.dataObject.propertyname;
            this.dataObject.srckeytypenum = kwMapping.dataObject.srckeytypenum;
            this.dataObject.flags = kwMapping.dataObject.flags;
            this.DataSourceName = kwMapping.DataSourceName;
        }

        public long NotiListNum
        {
            get
            {
                return this.dataObject.notilistnum;
            }
        }

        public long KeyTypeNum
        {
            get
            {
                return this.dataObject.keytypenum;
            }
        }

        /// <summary>
        /// Casts the stored number straight to KeywordMapType, with no check that the value is a
        /// defined member.
        /// </summary>
        public KeywordMapType MappingType
        {
            get
            {
                return (KeywordMapType)this.dataObject.mappingtype;
            }
        }

        public string PropertyName
        {
            get
            {
                return this.dataObject.propertyname;
            }
        }

        public long SrcKeyTypeNum
        {
            get
            {
                return this.dataObject.srckeytypenum;
            }
        }

        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
        }
    }

    public class KeywordMappingList : DataObjectList<KeywordMapping>
    {
    }
}
