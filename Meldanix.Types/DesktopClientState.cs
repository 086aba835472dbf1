namespace Meldanix.Types
{
   /// <summary>
   /// Class representing the state of a desktop client
   /// </summary>
   public class DesktopClientState : ClientState
   {
      /// <summary>
      /// Gets a string representing the client state
      /// </summary>
      /// <returns>Always returns an empty string</returns>
      public override string GetState()
      {
         // Desktop clients carry no serializable state.
         return string.Empty;
      }
   }
}
