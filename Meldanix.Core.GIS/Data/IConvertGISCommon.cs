namespace Meldanix.Core.GIS.Data
{
    using FenteLor;

    /// <summary>Interface to converto to and from commons and online</summary>
    /// <typeparam name="TConv">common model type</typeparam>
    public interface IConvertGISCommon<TConv>
    {
        /// <summary>Converts an object to a common model</summary>
        /// <param name="session">onbase session</param>
        /// <returns>common model</returns>
        TConv ConvertCommon(Session session);
    }
}
