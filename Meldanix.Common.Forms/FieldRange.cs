namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The range a field's value must lie in; either end may be open (null).
    /// </summary>
    public class FieldRange<T> where T : struct
    {
        public T? Start { get; set; }
        public T? End { get; set; }
    }
}
