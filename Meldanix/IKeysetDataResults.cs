namespace Meldanix
{
    using System.Collections.Generic;


    /// <summary>
    /// The rows a keyset search found, read one at a time; disposing it ends the search.
    /// </summary>
    public interface IKeysetDataResults : IEnumerator<IKeysetData>
    {
    }
}
