namespace AnimationOrTween
{

    /// <summary>
    /// Animation play toggle direction.
    /// </summary>
    public enum Direction
    {

        /// <summary>
        /// Reverse and Forward are minus one and one, so the sign can act as a playback direction.
        /// </summary>
        Reverse = -1,

        Toggle = 0,

        Forward = 1,
    }

    /// <summary>
    /// Whether to disable the game object after the tween finishes.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// These values mirror Direction's signs, pairing each disable choice with a play
        /// direction.
        /// </summary>
        DisableAfterReverse = -1,

        DoNotDisable = 0,

        DisableAfterForward = 1,
    }

    /// <summary>
    /// What happens to the object before the tween plays.
    /// </summary>
    public enum EnableCondition
    {
        DoNothing = 0,

        EnableThenPlay = 1,
    }
}
