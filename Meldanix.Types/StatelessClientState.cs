namespace Meldanix.Types
{
   /// <summary>
   /// Class representing the state of a stateless client
   /// </summary>
   public class StatelessClientState : ClientState
   {
      public override string GetState()
      {
         // Stateless clients have no state to report.
         return string.Empty;
      }
   }

   /// <summary>
   /// Class representing the state of a Public API client
   /// </summary>
   public class PublicAPIClientState : ClientState
   {
      public override string GetState()
      {
         // Public API clients report no state string.
         return string.Empty;
      }
   }
}
