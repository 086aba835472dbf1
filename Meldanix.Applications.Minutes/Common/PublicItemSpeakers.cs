/*
 * A list of public speakers; Item.PublicSpeakers starts null rather than empty.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    public class PublicItemSpeakers : List<PublicItemSpeaker> {
    }
}
