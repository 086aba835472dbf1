using System;

namespace Meldanix.FullText.Models {
    public class ServerList {
    }
}
