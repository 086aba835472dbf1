/*
 * Saves a list of items of one type through the "Client\UpdateItems" call and returns nothing to
 * the caller.
 */
using Meldanix.Applications.Web;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class UpdateItemsRequest : EntityRequest
  {
    public UpdateItemsRequest()
    {
      Name = "Client\\UpdateItems";
    }

    public string Type
    {
      set { AddParameter("Type", value); }
    }

    public ElementList Items
    {
      // Passed as a ServiceObject, so the object overload of AddParameter receives it.
      set { AddParameter("Items", value as ServiceObject); }
    }

    public void UpdateItems(IServiceClient requestManager)
    {
      // PrepareForExecution runs again inside Execute, which also stores and validates the
      // response.
      GetPreparedRequest();
      var resultList = Execute(requestManager);
    }

    public void UpdateItems()
    {
      IServiceClient requestManager = DefaultRequestManager;
      UpdateItems(requestManager);
    }

    // static convenience
    public static void UpdateItems(string typeName, ElementList items)
    {
      UpdateItemsRequest request = new UpdateItemsRequest();
      request.Type = typeName;
      request.Items = items;
      request.UpdateItems();
    }
  }
}
