using Meldanix.Common.Core.UnityForms.Models.Sync;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Meldanix.Core.Mobile.UnityForms
{
    /// <summary>
    /// Provides methods for serializing Unity Forms data for the mobile platform.
    /// </summary>
    public static class UnityFormsSerializer
    {
        /// <summary>
        /// Returns a JSON string of Unity Form Data for a given <see cref="FormInstance"/>.
        /// </summary>
        public static string GetDataJSON(FormInstance instance)
        {
            UnityFormData dataModel = new UnityFormData();
            dataModel.Populate(instance);

            return SerializeData(dataModel);
        }

        /// <summary>
        /// Returns a JSON string of Unity Form Config for a given <see cref="UnityForm"/> 
        /// </summary>
        public static string GetConfigJSON(UnityForm form, Session session)
        {
            var tuple = FormMapper.Convert(form, session);
            UnityFormConfig configModel = new UnityFormConfig();
            
            // Only the flags from the first item of the mapper's result are used in the config.
            configModel.Populate(form, tuple.Item1.flags);

            return SerializeData(configModel);
        }

        /// <summary>
        /// Returns a constructed <see cref="UnityFormData"/> instance built from the given JSON string.
        /// </summary>
        /// <param name="jsonData">The JSON sent when synchronizing <see cref="Meldanix.Common.Forms.FormDataInstance"/> data.</param>
        public static UnityFormData GetDataModel(Stream jsonData)
        {
            // Simple dictionary format reads dictionaries as plain JSON objects instead of
            // key/value arrays, and must match the format used by SerializeData.
            var settings = new DataContractJsonSerializerSettings
            {
                UseSimpleDictionaryFormat = true
            };

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(UnityFormData), settings);

            // The as cast returns null rather than throwing if the deserialized object is not
            // UnityFormData.
            return serializer.ReadObject(jsonData) as UnityFormData;
        }

        private static string SerializeData<T>(T data)
        {
            var settings = new DataContractJsonSerializerSettings
            {
                UseSimpleDictionaryFormat = true
            };

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), settings);

            using (MemoryStream ms = new MemoryStream())
            {
                serializer.WriteObject(ms, data);
                // The stream is rewound so the reader starts at the written JSON instead of its
                // end.
                ms.Position = 0;

                using (StreamReader reader = new StreamReader(ms))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
