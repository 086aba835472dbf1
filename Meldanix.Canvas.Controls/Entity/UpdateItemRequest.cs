/*
 * Saves one entity item through the "Client\UpdateItem" call and returns the ID the service
 * reports. Type, ID and Item become request parameters, and SetUpdateByKey sends -1 in place of a
 * real ID.
 */
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class UpdateItemRequest : EntityRequest
  {
    public UpdateItemRequest()
    {
      Request.Name = "Client\\UpdateItem";
    }

    public enum IDConstants
    {
      UpdateItemByKey = -1
    }

    public string Type
    {
      set { this.Request.AddParameter("Type", value); }
    }

    public long ID
    {
      set { this.Request.AddParameter("ID", value); }
    }

    public bool ExtendedColumnsOnly
    {
      set { this.Request.AddParameter("ExtendedColumnsOnly", value); }
    }

    public Element Item
    {
      set { this.Request.AddParameter("Item", value); }
    }

    public long UpdateItem(IServiceClient requestManager)
    {
      return GetIDFromResponse(this.Execute(requestManager));
    }

    public void SetUpdateByKey()
    {
      // Sends -1 as the ID parameter.
      this.ID = (long)IDConstants.UpdateItemByKey;
    }

    public long UpdateItem()
    {
      return UpdateItem(DefaultRequestManager);
    }

    public static long UpdateItem(string typeName, long id, Element item)
    {
      UpdateItemRequest request = new UpdateItemRequest();
      request.Type = typeName;
      request.ID = id;
      request.Item = item;
      return request.UpdateItem();
    }

    /// <summary>
    /// Reads the "ID" response value; Convert.ToInt64 throws for a non-numeric string.
    /// </summary>
    public static long GetIDFromResponse(IResponse response)
    {
      // do the following so exceptions will be raised if there is some sort of problem
      long id = System.Convert.ToInt64(response.Parameters.Values["ID"]);

      return id;
    }
  }
}
