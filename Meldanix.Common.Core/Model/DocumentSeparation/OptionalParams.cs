namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    public class OptionalParams : ModelBase
    {
        public static object FromElement(Meldanix.Types.Element arg0)
        {
            throw new System.NotImplementedException();
        }
        public OptionalParamType ParamType
        {
            get { return GetValue<OptionalParamType>("ParamType"); }
            set { SetValue("ParamType", value); }
        }
    }
}
