using System.IO;
using System.Text;

using Newtonsoft.Json;

namespace Meldanix.FullText.Models {
    /// <summary>
    /// The full-text thesaurus settings: whether the engine's own thesaurus and the custom one are
    /// used, and the custom thesaurus itself. Stored as JSON in the thesaurus blob.
    /// </summary>
    public class ThesaurusServiceObject {
        public bool EnableWordsNet { get; set; }
        public bool EnableCustom { get; set; }
        public Thesaurus Thesaurus { get; set; } = new Thesaurus();

        /// <summary>
        /// The object as UTF-8 JSON, positioned at its end.
        /// </summary>
        public Stream GetStream() {
            var stream = new MemoryStream();
            byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
            stream.Write(json, 0, json.Length);
            return stream;
        }

        /// <summary>
        /// Reads an object that <see cref="GetStream"/> wrote.
        /// </summary>
        public static ThesaurusServiceObject FromStream(Stream stream) {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true)) {
                ThesaurusServiceObject tso = JsonConvert.DeserializeObject<ThesaurusServiceObject>(reader.ReadToEnd()) ?? new ThesaurusServiceObject();
                tso.Thesaurus = tso.Thesaurus ?? new Thesaurus();
                return tso;
            }
        }
    }
}
