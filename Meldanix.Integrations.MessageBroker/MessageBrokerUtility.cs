using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using Meldanix.WorkView;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.MessageBroker
{
    //================================================================
    /// <summary>
    /// Static class which holds Message Broker shared methods
    /// </summary>
    public static class MessageBrokerUtility
    {
        internal const String UNBOUNDED_OCCURENCE = "unbounded";
        internal const String MIN_OCCURENCE = "0";

        /// <summary>
        /// Checks if object is null
        /// If it is, exception will be thrown
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="obj">object to check</param>
        /// <param name="argumentName">Name of object to display in error</param>
        /// <param name="itemTypeId">ID of item to display in error</param>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, long itemTypeId)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Id {1}.", argumentName, itemTypeId));
            }
        }

        /// <summary>
        /// Checks if object is null
        /// If it is, exception will be thrown
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="obj">object to check</param>
        /// <param name="argumentName">Name of object to display in error</param>
        /// <param name="itemTypeName">Name of item to display in error</param>
        //================================================================
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, string itemTypeName)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Name {1}.", argumentName, itemTypeName));
            }
        }

        /// <summary>
        /// Checks if object is null
        /// If it is, exception will be thrown
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="obj">object to check</param>
        /// <param name="customMessage">String to fill in for the message</param>
        public static void VerifyArgumentNotNull<T>(T obj, string customMessage)
        {
            if (obj == null)
            {
                throw new Exception(customMessage);
            }
        }

        /// <summary>
        /// Converts a DateTime object to a UTC string.
        /// </summary>
        /// <param name="dt"></param>
        public static string GetDateTimeAsUTCString(DateTime dt)
        {
            // The "u" format gives a sortable UTC form, e.g. 2000-01-02 03:04:05Z, after
            // converting local time to UTC.
            return dt.ToUniversalTime().ToString("u");
        }

        /// <summary>
        /// Converts a DateTime object to a date string.
        /// </summary>
        /// <param name="dt"></param>
        //================================================================
        public static String GetDateAsString(DateTime dt)
        {
            // Drops the time part. The value is not converted to UTC, so the local calendar date
            // is kept.
            return dt.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// When the attribute is passed the WV string date representation for a date and a datetime the value needs to be converted
        /// so it displays in OnBase in the correct canonical format. Without this change OnBases api interprets the string representation 
        /// that comes back from WorkView to be local time. We need just the date for a date type and the utc date/time for the datetime type.
        /// </summary>
        /// <param name="attr">the OnBase typed attribute to be set</param>
        /// <param name="WVvalue">the attribute value as a string from WorkView</param>
        //================================================================
        public static String ConverWVDateNDateTimeObject(IAttribute attr, String WVvalue)
        {
            // When the attribute is passed the WV string date representation for a date and a datetime the value needs to be converted
            // so it displays in OnBase in the correct canonical format. Without this change OnBases api interprets the string representation 
            // that comes back from WorkView to be local time. We need just the date for a date type and the utc date/time for the datetime type.
            var result = WVvalue;
            switch (attr.Type)
            {
                case AttributeType.Date:
                    {
                        // Blank or null input is returned unchanged. Non-date text makes
                        // Convert.ToDateTime throw FormatException.
                        if (!String.IsNullOrWhiteSpace(result))
                            result = GetDateAsString(Convert.ToDateTime(result));

                    }
                    break;
                case AttributeType.DateTime:
                    {
                        if (!String.IsNullOrWhiteSpace(result))
                            result = GetDateTimeAsUTCString(Convert.ToDateTime(result));
                    }
                    break;
                default: break;
            }

            return result;
        }

        /// <summary>
        /// Creates an element that has maxOccurs="unbounded" and minOccurs="0"
        /// </summary>
        /// <param name="nodeName">Name of the node to create</param>
        /// <returns>XmlSchemaElement with unbounded attributes</returns>
        //================================================================
        public static XmlSchemaElement CreateUnboundedNode(string nodeName)
        {
            return new XmlSchemaElement()
            {
                Name = nodeName,
                MaxOccursString = UNBOUNDED_OCCURENCE,
                MinOccursString = MIN_OCCURENCE
            };
        }

        /// <summary>
        /// A null list adds nothing. With a parentType, each message also names the parent. The
        /// validationErrors list is appended to in place.
        /// </summary>
        public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType, List<string> validationErrors, string parentType = "", string parentCanonicalName = "")
        {
            if (missingOpItems != null)
            {
                if (string.IsNullOrEmpty(parentType))
                {
                    validationErrors.AddRange(missingOpItems.Select(opitem =>
                        $"{missingType} '{opitem.CanonicalName}' is required."));
                }
                else
                {
                    validationErrors.AddRange(missingOpItems.Select(opitem =>
                        $"{missingType} '{opitem.CanonicalName}' in {parentType} '{parentCanonicalName}' is required."));
                }
            }
        }
    }
}
