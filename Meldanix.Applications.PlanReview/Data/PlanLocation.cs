/*
 * Converts plan locations between serialized elements, aggregate data objects and typed location
 * objects. The factory reads each element's Type property and builds a PlanParcelLocation for the
 * parcel type and an EPlanLocation for any other value. Serializing works the other way: each
 * location builds its own element, and the factory gathers them under one named list.
 * EPlanLocation holds the shared ID and type. PlanParcelLocation wraps an EPlanLocation for those
 * fields and keeps its own record with the parcel identifier. A parcel element therefore carries
 * ID, Type, TypeName and Identifier, and reading it back rebuilds both the base part and the
 * parcel part.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Factory for creation / deserialization of IPlanLocation objects
    /// </summary>
    public class PlanLocationFactory
    {
        /// <summary>
        /// Name given to the list element that SerializeToElementList produces.
        /// </summary>
        private const string ELEMENT_LOCATIONS       = "LocationList";

        /// <summary>
        /// Deserializes a list of IPlanLocations objects from an element list
        /// </summary>
        public static List<IPlanLocation> DeserializeFromElementList(ElementList elementList)
        {
            List<IPlanLocation> locations = new List<IPlanLocation>();
            foreach (Element locElement in elementList)
            {
                IPlanLocation loc = null;
                // The converted Type alone decides the concrete class. A null Type converts to 0,
                // so it and any other non-parcel value become a plain EPlanLocation rather than
                // being dropped.
                EPlanLocation.LocationType type =
                    (EPlanLocation.LocationType) Convert.ToInt32(locElement.Properties[EPlanLocation.ELEMENT_TYPE]);

                if ( type == EPlanLocation.LocationType.Parcel )
                {
                    // The parcel constructor rebuilds its base EPlanLocation from this same
                    // element, so one element feeds both parts.
                    loc = new PlanParcelLocation(locElement);
                }
                else
                {
                    loc = new EPlanLocation(locElement);
                }

                locations.Add(loc);
            }

            return locations;
        }

        /// <summary>
        /// Deserializes an IPlanLocation object from an AggregateDataObject.
        /// </summary>
	    public static IPlanLocation DeserializeFromAggregateObject(AggregateDataObject ado)
	    {
		    // Both records are taken from the aggregate, but the parcel record is only used when
		    // the base record's type equals the Parcel value.
		    eplanlocation location = ado.GetDataObject<eplanlocation>();

		    eplanlocationparcel parcel = (eplanlocationparcel)ado.GetDataObject<eplanlocationparcel>();
		
            IPlanLocation loc = null;

		    // eplocationtype is a long, so the enum is widened for the comparison; for example, a
		    // stored 1 picks the parcel branch.
		    if ( location.eplocationtype == (long)EPlanLocation.LocationType.Parcel )
		    {
                loc = new PlanParcelLocation(location, parcel);
		    }
		    else
		    {
			    loc = new EPlanLocation(location);
		    }
            return loc;
	    }	

        /// <summary>
        /// Seralizes a list of IPlanLocations objects to an ElementList
        /// </summary>
        public static ElementList SerializeToElementList(List<IPlanLocation> locations)
        {
            // Each location writes itself, and a parcel location adds Identifier on top of the
            // base fields. A mixed list therefore round-trips through DeserializeFromElementList.
            ElementList elements = new ElementList(ELEMENT_LOCATIONS);
            foreach (IPlanLocation loc in locations)
            {
                elements.Add(loc.CreateElement());
            }

            return elements;
        }
    }

    /// <summary>
    /// Represents a record in the eplanlocation table.
    /// </summary>
    public class EPlanLocation : DataObjectContainer<eplanlocation>, IPlanLocation
	{
		#region Elements

		/// <summary>
		/// Public because the factory reads this property to choose the class when deserializing.
		/// </summary>
		public const     string ELEMENT_TYPE         = "Type";
        public const     string ELEMENT_TYPENAME     = "TypeName";
        private const    string ELEMENT_ID           = "ID";
		
		#endregion

        #region Enumerations

        /// <summary>
        /// Only Parcel has a name. Stored type numbers are cast to this enum without a check, so
        /// other values pass through unnamed.
        /// </summary>
        public enum LocationType
        {
            Parcel  = 1,
        }

        #endregion

        #region Constants
        public const long MaxNumKey = 736;
        #endregion

        #region Constructors
		public EPlanLocation()
		{ }

		public EPlanLocation(eplanlocation loc)
		{
            dataObject = loc;
		}

        /// <summary>
        /// Reads back the ID and Type written by CreateElement. TypeName is not read because it is
        /// derived from Type.
        /// </summary>
        public EPlanLocation(Element element)
        {
            ID = Convert.ToInt64(element.Properties[ELEMENT_ID]);
            Type = Convert.ToInt64(element.Properties[ELEMENT_TYPE]);
        }
		#endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ID of the location.
        /// </summary>
		public long ID
		{
			get { return dataObject.eplocationnum; }
			set { dataObject.eplocationnum = value; }
		}

        /// <summary>
        /// Gets or sets the type of the location.
        /// </summary>
		public long Type
		{
			get { return dataObject.eplocationtype; }
			set { dataObject.eplocationtype = value; }
		}
		#endregion

		#region [IDataServicesElement Members]
        /// <summary>
        /// Serializes the object to an element.
        /// </summary>
        public Element CreateElement()
        {
            Element locElement = new Element();
            locElement.Properties.Add(ELEMENT_ID, ID);
            locElement.Properties.Add(ELEMENT_TYPE, Type);
            // Type is narrowed to int before the enum cast. A type with no named case gets an
            // empty TypeName from GetTypeName.
            locElement.Properties.Add(ELEMENT_TYPENAME, GetTypeName((LocationType)((int)Type)));
            return locElement;
        }

		#endregion

        #region Static Methods
        /// <summary>
        /// Convert LocationType to a localized string.
        /// </summary>
        public static string GetTypeName(LocationType type)
        {
            // Returns the localized parcel label; any other value gives an empty string instead of
            // throwing.
            switch (type)
            {
                case LocationType.Parcel:
                    return Strings.GetString("STR_RC_PLANLOCATIONTYPE_PARCEL");
                default:
                    return string.Empty;
            }
        }
        #endregion

    }

    /// <summary>
    /// Represents eplanlocation records.
    /// </summary>
    public class EPlanLocationList : DataObjectList<EPlanLocation>
	{
		#region Constructors
		public EPlanLocationList()
			: base()
		{ }
		#endregion
	}

    /// <summary>
    /// Represents a record in the eplanlocationparcel table.
    /// </summary>
    public class PlanParcelLocation : DataObjectContainer<eplanlocationparcel>, IPlanLocation
    {
        #region Elements
        /// <summary>
        /// Holds the shared ID and type. CreateElement starts from this object's element, so it
        /// must be set before serializing; every constructor except the parameterless one sets it.
        /// </summary>
        private EPlanLocation _baseLocation;

        private const string ELEMENT_IDENTIFIER = "Identifier";
        #endregion

        #region Constructors
        public PlanParcelLocation()
        { }

        /// <summary>
        /// Pairs the base record and the parcel record loaded together by
        /// DeserializeFromAggregateObject.
        /// </summary>
        public PlanParcelLocation(eplanlocation baseLocation, eplanlocationparcel location)
        {
            _baseLocation = new EPlanLocation(baseLocation);
            dataObject = location;
        }

        /// <summary>
        /// Builds the base part from the same element, then copies its ID into the parcel record so
        /// both parts share one location number. Identifier is read with an as-cast, so a
        /// non-string value becomes null.
        /// </summary>
        public PlanParcelLocation(Element element)
        {
            _baseLocation = new EPlanLocation(element);
            ID = _baseLocation.ID;
            Identifier = element.Properties[ELEMENT_IDENTIFIER] as string;
        }

        /// <summary>
        /// Builds both parts in memory with the same id. The type goes only to the base location,
        /// and the int type is widened into its long Type.
        /// </summary>
        public PlanParcelLocation(long id, int type, string identifier)
        {
            _baseLocation = new EPlanLocation();
            _baseLocation.ID = id;
            _baseLocation.Type = type;
            ID = id;
            Identifier = identifier;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the EPlanLocation base object.
        /// </summary>
        public EPlanLocation BaseLocation
        {
            get { return _baseLocation; }
        }

        /// <summary>
        /// Gets or sets the ID of the location.
        /// </summary>
        public long ID
        {
            // Reads the parcel record's number. The constructors keep it equal to the base
            // location's ID.
            get { return dataObject.eplocationnum; }
            set { dataObject.eplocationnum = value; }
        }

        /// <summary>
        /// Gets or sets the parcel identifier.
        /// </summary>
        public string Identifier
        {
            get { return dataObject.epparcelidentifier; }
            set { dataObject.epparcelidentifier = value; }
        }
        #endregion

        #region [IDataServicesElement Members]
        /// <summary>
        /// Serializes the object to an element.
        /// </summary>
        public Element CreateElement()
        {
            // Starts from the base element (ID, Type, TypeName) and appends Identifier. The Type
            // in it lets the factory pick PlanParcelLocation again when reading it back.
            Element locElement = _baseLocation.CreateElement();
            locElement.Properties.Add(ELEMENT_IDENTIFIER, Identifier);
            return locElement;
        }

        #endregion
    }

    /// <summary>
    /// Represents eplanlocationparcel records.
    /// </summary>
    public class EPlanParcelLocationList : DataObjectList<PlanParcelLocation>
    {
        #region Constructors
        public EPlanParcelLocationList()
            : base()
        { }
        #endregion
    }
}
