using Meldanix.Types;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Serializes objects for Unity scripts in <see cref="Element"/>.
    /// </summary>
    public interface ISerializeForUnityScripts
    {
        /// <summary>
        /// Serializes the object in an <see cref="Element"/>.
        /// </summary>
        /// <returns>
        /// The object serialized in an <see cref="Element"/>.
        /// </returns>
        Element SerializeForUnityScript();
    }
}
