using System;

namespace Meldanix.Common.Core.IDOL {
    public class NoteConstraint {
    }
}
