using System;
using System.Collections.Generic;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Data.Legacy;
using Meldanix.Types.Serialization;
using Meldanix.Common.Core;
using Meldanix.Core.Unity.Services;
using Meldanix.Core.HTML;
using Meldanix.Public.Generic;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
    /// <summary>
    /// Object Model Layer for Web Mobile Service Endpoint
    /// </summary>
    public sealed class MobileServiceModel : UnityServiceModel
    {
        /// <summary>
        /// Request property name read by ItemID; a missing property yields ITEM_ID_DEFAULT.
        /// </summary>
        internal const string ITEM_ID = "ItemID";
        internal const string CONTENT_TYPE = "ContentType";

        internal const long ITEM_ID_DEFAULT = 0;

        /// <summary>
        /// Gets the item ID 
        /// </summary>
        /// <value><see cref="long">Int64</see></value>
        public long ItemID
        {
            get { return Service.GetRequestProperty(ITEM_ID, ITEM_ID_DEFAULT); }
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>The content type.</value>
        public ContentType ContentType
        {
            get
            {
                // The request value is read as a long and cast straight to ContentType; a missing
                // property gives the enum member with value 0, and an undefined number is passed
                // through unchecked.
                return (ContentType)Service.GetRequestProperty(CONTENT_TYPE, (long)0); 
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileServiceModel"/> class.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        public MobileServiceModel(ServiceClassBase service, Request request, Response response) : base(service, request, response)
        {
        }

        /// <summary>
        /// Reads one long per element of the named request list, keeping order and duplicates; an
        /// empty list gives an empty result, and a value that cannot be converted makes
        /// Convert.ToInt64 throw.
        /// </summary>
        private List<long> getIDCollection(string elementListName, string elementPropertyName)
        {
            List<long> ids = new List<long>();

            foreach (var item in Service.GetRequestElementList(elementListName))
            {
                long id = Convert.ToInt64(item.GetProperty(elementPropertyName));
                ids.Add(id);
            }

            return ids;
        }
    }
}
