#region Using Directives

using System;
using System.Globalization;

using Meldanix.Types;

#endregion

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Contains parameters used to a query a recordset from the OnBase system.
    /// </summary>
    /// <remarks>Specify ID = -1 to return all items of "Type".</remarks>
    public class SyncQuery : Element
    {
        #region Const

        internal const string ELEMENTNAME = "SyncQuery";

        /// <summary>
        /// These strings are the property keys in the element, so renaming one changes what is read
        /// and written.
        /// </summary>
        private static class PropertyNameDefinitions
        {
            public const string Type = "type";
            public const string Id = "Id";
            public const string Version = "version";
        }

        public const long QueryAllItems = -1L;

        #endregion Const

        #region Constructor

        /// <summary>
        /// Default constructor for the <see cref="SyncQuery"/> class
        /// </summary>
        public SyncQuery()
            : base(ELEMENTNAME)
        {
        }

        /// <summary>
        /// Constructor for the <see cref="SyncQuery"/> class
        /// </summary>
        /// <param name="type">The value of the "Type" property</param>
        /// <param name="id">The value of the "ID" property</param>
        public SyncQuery(WrappedObjectType type, long id)
            : base(ELEMENTNAME)
        {
            Type = type;
            Id = id;
        }

        public SyncQuery(Element element): base(ELEMENTNAME)
        {
            // A null element leaves an empty query with no Type or Id.
            if(element == null)
            {
                return;
            }
            foreach(string key in element.Properties.Keys)
            {
                this[key] = element[key];
            }

            // Every property is first copied as-is. When the element matches the type/Id schema,
            // both are set again through the typed setters so that Type is held as the enum.
            // Enum.Parse accepts a name or a number and throws if it matches neither.
            if(DisconnectedObject.IsElementSchemaMatch(new string [] { PropertyNameDefinitions.Type, PropertyNameDefinitions.Id }, element))
            {
                Type = (WrappedObjectType)Enum.Parse(typeof(WrappedObjectType), Convert.ToString(element.GetProperty(PropertyNameDefinitions.Type), CultureInfo.InvariantCulture));
                Id = Convert.ToInt64(element.GetProperty(PropertyNameDefinitions.Id));
            }
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// The type of object to query
        /// </summary>
        public WrappedObjectType Type
        {
            get
            {
                // Type has no default. Reading it before it is set passes null to Enum.ToObject,
                // which throws.
                return (WrappedObjectType)Enum.ToObject(typeof(WrappedObjectType), base.GetProperty(SyncQuery.PropertyNameDefinitions.Type));
            }
            set
            {
                base.SetProperty(PropertyNameDefinitions.Type, value);
            }
        }

        /// <summary>
        /// The ID specified for this query
        /// </summary>
        public long Id
        {
            get { return Convert.ToInt64(base.GetProperty(PropertyNameDefinitions.Id)); }
            set { base.SetProperty(PropertyNameDefinitions.Id, value); }
        }

        #endregion Properties
    }
}
