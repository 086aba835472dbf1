using System;

namespace Meldanix.Types
{
   /// <summary>
   /// Base class for describing a client session's state
   /// </summary>
   public abstract class ClientState
   {
      /// <summary>
      /// Gets a string representing the client state
      /// </summary>
      /// <returns>String representation of the Client State</returns>
      public abstract string GetState();
   }
}
