namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Releases COM objects through Marshal; an object that is no COM object is left alone.
    /// </summary>
    internal class MarshalWrapper : IMarshalWrapper
    {
        public int ReleaseComObject(object comObject)
        {
            return Meldanix.Public.Utility.ReleaseComObject(comObject);
        }
    }
}
