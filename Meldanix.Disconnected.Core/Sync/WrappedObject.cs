namespace Meldanix.Disconnected.Core.Sync
{
    using Meldanix.Types;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Represents a wrapped object for synchronization with the server.
    /// </summary>
    public sealed class WrappedObject : Element
    {
        /// <summary>
        /// Guid.Empty marks an object that is not streamed.
        /// </summary>
        public WrappedObject(WrappedObjectType objectType, Element item)
            : base(WrappedObject.ELEMENTNAME)
        {
            this.ObjectType = objectType;
            this.Object = item;
            this.StreamId = Guid.Empty;
        }

        public WrappedObject(WrappedObjectType objectType, Element item, Guid streamId)
            : base(WrappedObject.ELEMENTNAME)
        {
            this.ObjectType = objectType;
            this.Object = item;
            this.StreamId = streamId;
        }

        /// <summary>
        /// Gets or sets the object type being wrapped.
        /// </summary>
        public WrappedObjectType ObjectType
        {
            get
            {
                // Enum.ToObject turns the stored value, either an enum or its underlying integer,
                // back into WrappedObjectType.
                return (WrappedObjectType)Enum.ToObject(typeof(WrappedObjectType), this.GetProperty("type"));
            }

            set
            {
                this.SetProperty("type", value);
            }
        }

        /// <summary>
        /// Gets or sets the Object Element being wrapped.
        /// </summary>
        public Element Object
        {
            get
            {
                return this.GetProperty("object") as Element;
            }

            set
            {
                this.SetProperty("object", value);
            }
        }

        /// <summary>
        /// Gets or sets Streaming ID in case the object is being streamed.
        /// </summary>
        public Guid StreamId
        {
            get
            {
                // The stored value is read back as an invariant-culture string, which must parse
                // as a Guid. Both constructors always set it.
                return new Guid(Convert.ToString(this.GetProperty("streamID"), CultureInfo.InvariantCulture));
            }

            set
            {
                this.SetProperty("streamID", value);
            }
        }

        /// <summary>
        /// Element name shared by every wrapper.
        /// </summary>
        internal const string ELEMENTNAME = "Wrapper";

        #region Private Const Strings

        /// <summary>
        /// These names must match the literal keys used in the accessors above; change both
        /// together.
        /// </summary>
        private static class PropertyNameDefinitions
        {
            public const string Type = "type";
            public const string Object = "object";
            public const string StreamId = "streamID";
        }

        #endregion
    }
}
