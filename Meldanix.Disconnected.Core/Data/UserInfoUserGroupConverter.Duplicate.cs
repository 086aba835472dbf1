// Second copy of UserInfoUserGroupConverter (the built one is in Data/Converters.cs, a
// GenericConverter that also describes the relation); moved out of UserInfoUserGroup.cs to stay out.
namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// Adds nothing to ExpandableObjectConverter. It only lets property grids expand the relation.
    /// </summary>
    public class UserInfoUserGroupConverter : System.ComponentModel.ExpandableObjectConverter
    {
    }
}
