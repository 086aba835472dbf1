using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Contains helper methods for commonly used MRM deserialization tasks.
    /// </summary>
    public static class Deserializer
    {
        /// <summary>
        /// Build a serializer using the supplied fields and return to the consuming application.
        /// </summary>
        public static ElementDeserializer<T> CreateDeserializer<T>(params String[] fields)
        {
            // Every deserializer built here sets the Session first, so a Session must be passed as
            // state when an element is read.
            return CreateIPostSetProperty<T>(fields).CreateDeserializer();
        }

        /// <summary>
        /// Build a serializer using the supplied fields and return to the consuming application.
        /// </summary>
        public static ElementDeserializer<T> CreateDeserializer<T>(IEnumerable<String> fields)
        {
            return CreateIPostSetProperty<T>(fields).CreateDeserializer();
        }

        /// <summary>
        /// Build out the post-property object with all of the required fields.
        /// </summary>
        public static IPostSetProperty<T> CreateIPostSetProperty<T>(params String[] fields)
        {
            // The cast picks the IEnumerable overload; without it the call would bind back to this
            // params overload and recurse forever.
            return CreateIPostSetProperty<T>((IEnumerable<String>)fields);
        }

        /// <summary>
        /// Build out the post-property object with all of the required fields.
        /// </summary>
        public static IPostSetProperty<T> CreateIPostSetProperty<T>(IEnumerable<String> fields)
        {
            // SetSession is chained before the fields so every object built this way receives the
            // session passed at deserialization.
            var post = ElementSerializerFactory.BuildDeserializer<T>().SetSession() as IPostSetProperty<T>;

            // Each name is set through a property of the same name; an empty list gives a
            // deserializer that only sets the session.
            foreach (var field in fields)
                post.SetProperty(field);

            return post;
        }
    }
}
