namespace Meldanix.DocumentComposition.Core.ComponentHelpers
{
    /// <summary>
    /// Data sources that fill a fragment's "FragmentData" content controls.
    /// </summary>
    public abstract class AbstractFragmentDatasources
    {
        /// <summary>
        /// Looks up the value for a content control's tag key.
        /// </summary>
        public interface ILookup
        {
            object this[string key] { get; }
        }
    }
}
