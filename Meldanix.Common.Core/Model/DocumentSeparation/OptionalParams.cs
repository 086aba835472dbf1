namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    public class OptionalParams
    {
        public static object FromElement(Meldanix.Types.Element arg0)
        {
            throw new System.NotImplementedException();
        }
        public object ParamType { get; set; }
    }
}
