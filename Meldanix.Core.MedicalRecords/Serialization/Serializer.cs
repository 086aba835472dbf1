/*
 * Builds element serializers for any type from a list of property names, optionally with
 * validators. Every overload funnels into the two-sequence CreateIPostAddProperty, which adds each
 * field in the given order and then the validation element. CreateSerializer finalizes that
 * builder at once, while CreateIPostAddProperty returns it so callers can chain more additions
 * first.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Common.Canvas;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    public static class Serializer
    {
        public static ElementSerializer<T> CreateSerializer<T>(params string[] fields)
        {
            // Casting to IEnumerable<string> binds this call to the overload taking fields and
            // validators; the null means no validation element is added.
            return CreateSerializer<T>((IEnumerable<string>)fields, null);
        }

        public static ElementSerializer<T> CreateSerializer<T>(IEnumerable<DataValidator> validation, params string[] fields)
        {
            return CreateSerializer<T>(fields, validation);
        }

        public static ElementSerializer<T> CreateSerializer<T>(IEnumerable<string> fields)
        {
            return CreateSerializer<T>(fields, null);
        }

        public static ElementSerializer<T> CreateSerializer<T>(IEnumerable<string> fields, IEnumerable<DataValidator> validation)
        {
            return CreateIPostAddProperty<T>(fields, validation).CreateSerializer();
        }

        public static IPostAddProperty<T> CreateIPostAddProperty<T>(params string[] fields)
        {
            return CreateIPostAddProperty<T>(fields, null);
        }
        public static IPostAddProperty<T> CreateIPostAddProperty<T>(IEnumerable<DataValidator> validation, params string[] fields)
        {
            return CreateIPostAddProperty<T>(fields, validation);
        }
        public static IPostAddProperty<T> CreateIPostAddProperty<T>(IEnumerable<string> fields, IEnumerable<DataValidator> validation)
        {
            // The factory's builder is used through IPostAddProperty so fields and values can be
            // added to it before it is finalized.
            IPostAddProperty<T> point = ElementSerializerFactory.BuildSerializer<T>() as IPostAddProperty<T>;
            foreach (string field in fields)
            {
                point.AddProperty(field);
            }
            // This runs after all fields are added, so the validation element follows them; null
            // validation adds nothing.
            point.AddValidation(validation);
            return point;
        }

        /// <summary>
        /// Adds the validators as one "Validation" element keyed by field name, as the client
        /// reads them; no validators add nothing.
        /// </summary>
        public static void AddValidation<T>(this IPostAddProperty<T> point, IEnumerable<DataValidator> validation)
        {
            if (validation == null)
                return;
            // The lambda keeps the validator sequence and walks it each time an element is built,
            // not once at this call.
            point.AddValue(DataValidator.VALIDATION_STORE, t =>
            {
                Element container = new Element(DataValidator.VALIDATION_STORE);
                foreach (DataValidator validator in validation)
                    container[validator.Name] = validator.Serialize();
                return container;
            });
        }

    }

}
