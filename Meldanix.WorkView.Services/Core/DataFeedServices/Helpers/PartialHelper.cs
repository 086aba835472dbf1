/*
 * Looks up partials through the IPartialProvider service resolved from ServiceProvider, using the
 * session's data source name. A partial is found either by its own ID or by the filter, mobile
 * component or class it comes from. Each public method turns a null lookup into
 * ResourceNotFoundException, so callers get a partial or an exception. The address-scoped variants
 * then narrow the partial's attribute list to the attributes under a given dotted data address.
 * They change the fetched partial object itself rather than building a new one.
 */
using Meldanix.Common.Core;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using System;
using System.Linq;
using ObjectType = Meldanix.WorkView.ObjectType;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    public class PartialHelper
    {
        public static IPartial FetchByPartialId(ISession session, string partialId)
        {
            // The string ID goes through long.Parse, so a non-numeric or out-of-range value throws
            // FormatException or OverflowException before any lookup happens.
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().GetPartialByID(session.DataSourceName, long.Parse(partialId));
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }
            return partial;
        }

        public static IPartial FetchPartialByFilterId(ISession session, long filterId)
        {
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(session.DataSourceName, filterId, ObjectType.Filter);
            
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }

            return partial;
        }

        public static IPartial FetchPartialByMobileComponentId(ISession session, long mobileComponentId, string dataAddress)
        {
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(session.DataSourceName, mobileComponentId, ObjectType.MobileComponent);
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }
            // A null data address means no scoping, and the whole partial is returned.
            if (dataAddress == null)
            {
                return partial;
            }
            IPartial scopedPartial = scopePartialToDataAddress(partial, dataAddress);
            if (scopedPartial == null)
            {
                throw new ResourceNotFoundException();
            }
            return scopedPartial;
        }

        public static IPartial FetchPartialByClassId(ISession session, long classID)
        {
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(session.DataSourceName, classID, ObjectType.Class);
            
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }

            return partial;
        }

        /// <summary>
        /// Same lookup as FetchByPartialId, followed by scoping. There is no null-address shortcut
        /// here, unlike FetchPartialByMobileComponentId.
        /// </summary>
        public static IPartial FetchByPartialIdAndDataAddress(ISession session, string partialId, string partialDataAddress)
        {
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().GetPartialByID(session.DataSourceName, long.Parse(partialId));
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }
            IPartial scopedPartial = scopePartialToDataAddress(partial, partialDataAddress);
            if (scopedPartial == null)
            {
                throw new ResourceNotFoundException();
            }
            return scopedPartial;
        }

        public static IPartial FetchPartialByFilterIdAndDataAddress(ISession session, long filterId, string partialDataAddress)
        {
            IPartial partial = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(session.DataSourceName, filterId, ObjectType.Filter);
            if (partial == null)
            {
                throw new ResourceNotFoundException();
            }
            IPartial scopedPartial = scopePartialToDataAddress(partial, partialDataAddress);
            if (scopedPartial == null)
            {
                throw new ResourceNotFoundException();
            }
            return scopedPartial;
        }

        /// <summary>
        /// Keeps only the attributes whose DataAddress starts with the given address plus a dot,
        /// and assigns that list back onto the partial. With address "Order", "Order.Total" and
        /// "Order.Line.Qty" are kept, while "Order" itself and "OrderLine.Qty" are dropped. The
        /// appended dot is what stops the prefix match on "OrderLine".
        /// </summary>
        private static IPartial scopePartialToDataAddress(IPartial partial, string partialDataAddress)
        {
            CoreObjectList<IPartialAttribute> scopedPartialAttributes = new CoreObjectList<IPartialAttribute>();
            foreach (IPartialAttribute attribute in partial.Attributes)
            {
                if (attribute.DataAddress.StartsWith(partialDataAddress + "."))
                {
                    scopedPartialAttributes.Add(attribute);
                }
            }
            partial.Attributes = scopedPartialAttributes;
            return partial;
        }

        /// <summary>
        /// Keeps only the attributes whose DataAddress contains no dot at all, so "Name" stays and
        /// "Order.Total" goes. Like the method above, it overwrites the partial's Attributes in
        /// place.
        /// </summary>
        private static IPartial scopePartialToLocalAddresses(IPartial partial)
        {
            CoreObjectList<IPartialAttribute> scopedPartialAttributes = new CoreObjectList<IPartialAttribute>();
            foreach (IPartialAttribute attribute in partial.Attributes)
            {
                if (!attribute.DataAddress.Contains("."))
                {
                    scopedPartialAttributes.Add(attribute);
                }
            }
            partial.Attributes = scopedPartialAttributes;
            return partial;
        }
    }
}
