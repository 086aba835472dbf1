/*
 * A settable UI action aimed at a class and an object, with parameters.
 */
namespace Meldanix.WorkView
{
    public interface IUIAction
    {
        UIActionType ActionType { get; set; }
        long ClassId { get; set; }
        long ObjectId { get; set; }
        string Parameters { get; set; }
    }
}
