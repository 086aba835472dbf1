using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Types
{
    /// <summary>
    /// Class to log the timing details of individual service calls which will
    /// be serialized as HTTP headers and sent to the client.
    /// </summary>
    public class ServiceProfile
    {
        /// <summary>
        /// How long the service call took in ticks.
        /// </summary>
        public long DurationTicks { get; private set; }

        public ServiceProfile(long durationTicks)
        {
            DurationTicks = durationTicks;
        }
    }

    /// <summary>
    /// A collection to hold all of the ServiceProfiles.
    /// Contains serialization and deserialization functionality.
    /// </summary>
    public class ServiceProfileCollection : IEnumerable<ServiceProfile>
    {
        private readonly List<ServiceProfile> _profiles;

        public ServiceProfileCollection()
        {
            _profiles = new List<ServiceProfile>();
        }

        /// <summary>
        /// Gets the profile at the given index.
        /// </summary>
        /// <param name="index">The index of the ServiceProfile.</param>
        /// <returns>The ServiceProfile at the given index.</returns>
        public ServiceProfile this[int index]
        {
            get { return _profiles[index]; }
        }

        /// <summary>
        /// Adds a profile to the collection.
        /// </summary>
        /// <param name="profile">The profile to be added.</param>
        public void Add(ServiceProfile profile)
        {
            _profiles.Add(profile);
        }

        /// <summary>
        /// Gets the number of profiles in the collection.
        /// </summary>
        public int Count
        {
            get { return _profiles.Count; }
        }

        /// <summary>
        /// Serializes the profile data for the http header format.
        /// Serializes to semicolon-delimited string.
        /// </summary>
        /// <returns>The serialized profile data.</returns>
        public string Serialize()
        {
            // Capacity is guessed at 19 characters per entry, the most digits a positive long can
            // have. Example: 3 profiles reserve 57 characters.
            var sb = new StringBuilder(_profiles.Count * 19);

            for (var i = 0; i < _profiles.Count; i++)
            {
                sb.Append(_profiles[i].DurationTicks);

                // Writes a separator between entries, not after the last. Example: 10, 25 and 7
                // become "10;25;7". An empty collection gives "".
                if (i < (_profiles.Count - 1))
                {
                    sb.Append(';');
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Creates a new object from previously serialized profile text.
        /// </summary>
        /// <param name="json">The serialized text from a previous call to
        /// the class method Serialize().</param>
        /// <returns>The deserialized ServiceProfileCollection.</returns>
        public static ServiceProfileCollection Deserialize(string json)
        {
            var profiles = new ServiceProfileCollection();

            if (json.Length == 0)
            {
                return profiles;
            }

            foreach (var p in json.Split(';'))
            {
                var profile = new ServiceProfile(long.Parse(p));
                profiles.Add(profile);
            }

            return profiles;
        }

        public IEnumerator<ServiceProfile> GetEnumerator()
        {
            return _profiles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
