/*
 * Reads and replaces the ordered list of attribute IDs that a WorkView class shows for geocoded
 * addresses, and turns those rows into a GeocodeWorkViewConfig. Each instance wraps one
 * geoaddwvattributes record holding a class ID, an attribute ID and a sequence number.
 * GetWorkViewConfig loads a configuration by class ID. SetWorkViewConfig deletes the class's
 * existing rows, inserts the new IDs numbered from zero, then reads the result back through
 * ConvertCommon. All database work goes through a data access object that the registry's factory
 * creates for the given session.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// One instance stands for one row, and the class also assembles or replaces the configuration
    /// of a whole class.
    /// </summary>
    public class GeoAddressWorkviewAttributes : 
        CoreDataObjectContainerSessionBased<geoaddwvattributes>, IConvertGISCommon<GeocodeWorkViewConfig>
    {
        /// <summary>
        /// Get the WorkView configuration defined by the class ID.
        /// </summary>
        /// <param name="session">Session to use for DataAccess.</param>
        /// <returns>GeocodeWorkViewConfig object containing WorkView tab configurations.</returns>
        public GeocodeWorkViewConfig ConvertCommon(Session session)
        {
            // Stays null when the class has no rows, so callers get null rather than an empty
            // configuration.
            GeocodeWorkViewConfig gwvConfig = null;

            IGeoAddressWorkviewAttributesDataAccess dataAccess =
                GeoAddressWorkviewAttributesDataAccessRegistry.Instance.GetService().Create(session);
            GeoAddressWorkviewAttributesList geoaddWvAttrList = dataAccess.GetGisWorkviewConfig(ClassId);

            // The rows arrive sorted by sequence number, so the queue keeps display order: rows
            // with seqnum 0, 1 and 2 holding IDs 40, 17 and 9 dequeue as 40 first.
            if (geoaddWvAttrList != null && geoaddWvAttrList.Count > 0)
            {
                List<long> attributeIds = new List<long>();
                foreach (GeoAddressWorkviewAttributes geoaddWvAttr in geoaddWvAttrList)
                {
                    attributeIds.Add(geoaddWvAttr.AttributeId);
                }

                gwvConfig = new GeocodeWorkViewConfig()
                {
                    ClassId = ClassId,
                    AttributeIds = new Queue<long>(attributeIds)
                };

                rmclass classData = dataAccess.GetWorkViewClassConfigObject(ClassId);

                // The display name is set only when a matching rmclass record is found; otherwise
                // it keeps its default.
                if (classData != null)
                {
                    gwvConfig.DisplayName = classData.classdisplayname;
                }
            }

            return gwvConfig;
        }

        internal long ClassId
        {
            get
            {
                return dataObject.classid;
            }
            set
            {
                dataObject.classid = value;
            }
        }

        internal static GeocodeWorkViewConfig GetWorkViewConfig(Session session, long classId)
        {
            // A temporary instance carries only the class ID, which is the only value
            // ConvertCommon reads.
            return new GeoAddressWorkviewAttributes() { ClassId = classId }.ConvertCommon(session);
        }

        internal static GeocodeWorkViewConfig SetWorkViewConfig(Session session, GeocodeWorkViewConfig wvConfig)
        {
            IGeoAddressWorkviewAttributesDataAccess dataAccess =
                GeoAddressWorkviewAttributesDataAccessRegistry.Instance.GetService().Create(session);
            GeoAddressWorkviewAttributesList geoaddWvAttrList = dataAccess.GetGisWorkviewConfig(wvConfig.ClassId);
            // The old rows are removed first, so the stored set becomes exactly the supplied IDs,
            // with nothing left over from a longer previous list.
            if (geoaddWvAttrList.Count > 0)
            {
                foreach (GeoAddressWorkviewAttributes attrToDelete in geoaddWvAttrList)
                {
                    dataAccess.Delete(attrToDelete);
                }
            }

            GeoAddressWorkviewAttributes workviewAttrs = new GeoAddressWorkviewAttributes()
            {
                ClassId = wvConfig.ClassId
            };

            workviewAttrs.Insert(session, wvConfig.ClassId, wvConfig.AttributeIds);

            // Re-reading returns what was actually stored, and returns null if the supplied queue
            // was empty.
            return workviewAttrs.ConvertCommon(session);
        }

        /// <summary>
        /// Save the object to the database
        /// </summary>
        /// <param name="session">Database Session for the object to use for database operations</param>
        /// <param name="classId">ID of the class.</param>
        /// <param name="workviewAttributes">Queue of Attributes IDs.</param>
        internal void Insert(Session session, long classId, Queue<long> workviewAttributes)
        {
            IGeoAddressWorkviewAttributesDataAccess dataAccess =
                GeoAddressWorkviewAttributesDataAccessRegistry.Instance.GetService().Create(session);
            // Sequence numbers start at zero and follow the queue's enumeration order, so IDs 40,
            // 17 and 9 are stored with seqnum 0, 1 and 2. Enumerating a queue with foreach does
            // not dequeue, so the caller's queue keeps its items.
            long index = 0;

            foreach (long attributeId in workviewAttributes)
            {
                GeoAddressWorkviewAttributes item = new GeoAddressWorkviewAttributes();
                item.ClassId = ClassId;
                item.AttributeId = attributeId;
                item.SequenceNum = index;
                index++;

                // insert or update the WorkView attribute.
                if (IsNew)
                {
                    dataAccess.Insert(item);
                }
                else if (IsDirty)
                {
                    dataAccess.Update(item);
                }
                else
                {
                    throw new InvalidOperationException("Save currently only supports using a non-empty constructor.");
                }

            }
        }

        #region Private Members
        /// <summary>
        /// Backs the attribute ID column of the wrapped row and can be set only from inside this
        /// class.
        /// </summary>
        private long AttributeId
        {
            get
            {
                return dataObject.attributeid;
            }
            set
            {
                dataObject.attributeid = value;
            }
        }

        /// <summary>
        /// Backs the seqnum column, which the data access sorts ascending to rebuild the attribute
        /// queue.
        /// </summary>
        private long SequenceNum
        {
            get
            {
                return dataObject.seqnum;
            }
            set
            {
                dataObject.seqnum = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Typed list that the data access fills when it selects geoaddwvattributes rows.
    /// </summary>
    public class GeoAddressWorkviewAttributesList : DataObjectList<GeoAddressWorkviewAttributes>
    {
    }
}
