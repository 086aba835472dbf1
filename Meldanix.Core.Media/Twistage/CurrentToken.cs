/*
 * Holds one token string per mode (view, update, ingest), each starting empty, with constants
 * naming the three modes.
 */
using System;

namespace Meldanix.Core.Media.Twistage
{
    public class CurrentToken {
        public const String VIEWMODE = "view_mode";
        public const String UPDATEMODE = "update_mode";
        public const String INGESTMODE = "ingest_mode";

        public String view_token = String.Empty;
        public String update_token = String.Empty;
        public String ingest_token = String.Empty;
    }
}
