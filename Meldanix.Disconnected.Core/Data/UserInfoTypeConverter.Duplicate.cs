// Second copy of UserInfoTypeConverter (the built one is Data/UserInfoTypeConverter.cs, a
// GenericConverter that also describes the user); moved out of UserInfoDataObject.cs to stay out.
namespace Meldanix.Disconnected.Core.Data
{
    #region Custom TypeConverter

    /// <summary>
    /// Adds nothing to ExpandableObjectConverter. It only lets property grids expand the object.
    /// </summary>
    public class UserInfoTypeConverter : System.ComponentModel.ExpandableObjectConverter
    {
    }
    #endregion

}
