namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// How a motion is voted on (the motion's amvotetype): each member's vote called, one voice
    /// vote, or by consent. No source gives the numbers.
    /// </summary>
    public enum MotionVoteType {
        RollCall = 0,
        Voice = 1,
        Consent = 2,
    }
}
