/*
 * Packages what one crawl response carries: a return code, an optional document stream, and
 * CrawlData, an ElementList. CrawlData is built either from a single item or from a list of
 * last-modified records. The item constructor takes the item's stream and return code and
 * serializes its metadata and filter properties under fixed keys. The container constructor
 * serializes each record's id and timestamp and keeps the newest timestamp in LastModified.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Meldanix.Applications.Sharepoint.SearchAdapter.Data;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    public class CrawlContext
    {
        public CrawlContext()
        {
        }

        public CrawlContext(SearchAdapterReturnCode returnCode)
        {
            ReturnCode = returnCode;
        }

        /// <summary>
        /// LastModified must be set before serializeItem runs, because the serialized item writes
        /// it out as a string.
        /// </summary>
        public CrawlContext(IItem item, DateTime lastModified)
        {
            DocumentStream = item.GetDocumentStream();
            ReturnCode = item.ReturnCode;
            LastModified = lastModified;
            CrawlData = serializeItem(item);
        }

        public CrawlContext(ContentLastModifiedList contentLastModifiedList, SearchAdapterReturnCode returnCode)
        {
            // Besides building CrawlData, serializeContainer raises LastModified to the newest
            // record time. The record list itself is kept on the context as well.
            CrawlData = serializeContainer(contentLastModifiedList);
            ReturnCode = returnCode;
            ContentLastModifiedList = contentLastModifiedList; 
        }


        public ContentLastModifiedList ContentLastModifiedList { get; set; }


        /// <summary>
        /// Private, so only the constructors and serializers read or write it.
        /// </summary>
        private DateTime LastModified { get; set; }

        public SearchAdapterReturnCode ReturnCode { get; set; }

        public Stream DocumentStream { get; set; }

        public Meldanix.Types.ElementList CrawlData { get; set; }

        #region private methods
        private Meldanix.Types.ElementList serializeItem(IItem item)
        {
            
            // Produces a list named item holding one element. Its properties are launchUrl, title,
            // mimeType, filename, the two filter-property lists and lastModified.
            Meldanix.Types.ElementList output = new Meldanix.Types.ElementList("item");
            Meldanix.Types.PropertyBag tempProperties = new Meldanix.Types.PropertyBag();
            tempProperties.Add("launchUrl", item.LaunchUrl);
            tempProperties.Add("title", item.Title);
            tempProperties.Add("mimeType", item.MimeType);
            tempProperties.Add("filename", item.FileName);
            tempProperties.Add("textTypeProps", serializeFilterProps(item.TextTypeList, "textTypeProps"));
            tempProperties.Add("valueTypeProps", serializeFilterProps(item.ValueTypeList, "valueTypeProps"));
            tempProperties.Add("lastModified", this.LastModified.ToString());
            Meldanix.Types.Element itemElement = new Meldanix.Types.Element("item",tempProperties);
            output.Add(itemElement);
            return output;

        }

        /// <summary>
        /// Builds one element per property, each named after the list type. A null list gives an
        /// empty list that still carries the type name.
        /// </summary>
        private Meldanix.Types.ElementList serializeFilterProps(List<FilterProperty> props, string type)
        {
            Meldanix.Types.ElementList output = new Meldanix.Types.ElementList(type);

            if (props != null)
            {
                foreach (var prop in props)
                {
                    Meldanix.Types.PropertyBag tempProperties = new Meldanix.Types.PropertyBag();
                    tempProperties.Add("GUID", prop.Guid);
                    tempProperties.Add("value", prop.Value);
                    tempProperties.Add("valueType", Convert.ToInt32(prop.ValueType));
                    // An lpwstr name takes precedence over a numeric propId. A PropID of
                    // uint.MaxValue counts as unset, so neither key is written. For example, an
                    // empty LpwStr with PropID 5 writes propId 5.
                    if (prop.LpwStr != String.Empty) tempProperties.Add("lpwstr", prop.LpwStr);
                    else if (prop.PropID != uint.MaxValue) tempProperties.Add("propId", prop.PropID);
                    Meldanix.Types.Element propEl = new Meldanix.Types.Element(type, tempProperties); ;
                    output.Add(propEl);
                }
            }
            return output;
        }


        private Meldanix.Types.ElementList serializeContainer(ContentLastModifiedList contentLastModifiedList)
        {
            // An unnamed list whose collection type is container, holding one item element per
            // record.
            Meldanix.Types.ElementList output = new Meldanix.Types.ElementList();
            output.CollectionType = "container";

            if (contentLastModifiedList != null)
            {
                foreach (Data.ContentLastModified relatedDocInfo in contentLastModifiedList)
                {
                    Meldanix.Types.PropertyBag tempProperties = new Meldanix.Types.PropertyBag();
                    tempProperties.Add("id", relatedDocInfo.ID);
                    tempProperties.Add("lastModified", relatedDocInfo.LastModified);
                    output.Add(new Meldanix.Types.Element("item", tempProperties));

                    // Only a strictly later time replaces the current value, starting from
                    // DateTime.MinValue. For example, records at 10:00 then 09:00 leave 10:00.
                    if (this.LastModified.CompareTo(relatedDocInfo.LastModified) < 0)
                        this.LastModified = relatedDocInfo.LastModified;
                }
            }
            return output;
        }

        #endregion
        
    }

    
}
