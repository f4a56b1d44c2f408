using System;

/// <summary>
/// The piggy bank's stage (myUser.UpdatePiggyState). Saved by name; 0 is Unavailable, the value a
/// save without the key gets.
/// </summary>
[Serializable]
public enum PiggyState
{
    Unavailable,
    Progressing,
    Ready,
    Complete
}
