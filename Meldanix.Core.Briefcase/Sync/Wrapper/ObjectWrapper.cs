using System;

namespace Meldanix.Core.Briefcase.Sync.Wrapper
{
    internal sealed class ObjectWrapper
    {
        /// <summary>
        /// Wraps a connected object with options saying whether it syncs as an instance, as
        /// configuration, or both.
        /// </summary>
        public ObjectWrapper(object document, ObjectWrapper.WrapperOptions wrapperOptions)
        {
            Object = document;
            Options = wrapperOptions;
        }

        public object Object { get; private set; }

        public WrapperOptions Options { get; private set; }

        /// <summary>
        /// This allows us to designate what RemoteType to use when this wrapped object is transformed into a Disconnected Object
        /// Only certain NamedRemoteTypes are appropriate for use here.
        /// </summary>
        public Meldanix.Disconnected.Core.RemoteType RemoteTypeOverride { get; set; }

        /// <summary>
        /// Hashing delegates to the wrapped object, so two wrappers around the same object land in
        /// the same hash bucket; Object must not be null or this throws.
        /// </summary>
        public override int GetHashCode() => Object.GetHashCode();

        internal enum WrapperOptions
        {
            AsInstance,
            AsConfig,
            AsBoth
        }
    }
}
