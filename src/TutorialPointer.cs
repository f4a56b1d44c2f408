/// <summary>
/// One step of an in-level tutorial (GameSettings.tutorialPointerByLevel): a pointer at a target
/// with a text, or a "well done" popup. The step shows once all its conditions hold
/// (TutorialManager.CheckConditionForCurentTutorial); no conditions means at once.
/// </summary>
public class TutorialPointer
{
    /// <summary>
    /// Pointer steps point at a target with a text; wellDone steps show the praise popup instead.
    /// </summary>
    public enum TutType { pointer, wellDone };
    public enum TutTextPosition { UpperLeft, UpperCenter, UpperRight, Left, Right, DownLeft, DownCenter, DownRight };
    public enum TutActionType { Skip, ActShotBall, BoosterButton, DoBoosterSmasher, EnableSuperBall, OpenChallengeHelp, FreezeBall, ReplaceShooter, MakeGummyBall };
    /// <summary>
    /// A step may list several conditions, e.g. PreviousTutFinished and GoldBallCreated, and then
    /// waits for both.
    /// </summary>
    public enum TutConditions
    {
        None,
        PreviousTutFinished,
        InitSpeedUpFinished,
        GoldBallCreated,
        SilverBallCreated,
        StopPowerUpCreated,
        BoosterSmasherIsUsed,
        MegaWokaColorCloudCreated,
        StoneBallIsInHole,
        GemBallIsInHole,
        FrozenBallShot,
        FireBallCreated,
        ChallengeHelpClosed,
        BoosterUsed,
        ShooterIsReplaced,
        FireworkBallDestroyed
    };

    public TutType type;
    public string title;
    public string description;
    /// <summary>
    /// The target is given as a string, not an object reference.
    /// </summary>
    public string target;
    public int pointerRotation;
    public float delayShowTime;
    public TutTextPosition textRootPosition;
    public TutActionType actionType;
    public TutConditions[] tutorialConditions;

    /// <summary>
    /// Every field is stored as passed, with no checks. Because tutorialConditions is a params
    /// array, a step written with no trailing conditions gets an empty array rather than null,
    /// while an explicit null argument is stored as null.
    /// </summary>
    public TutorialPointer(TutType type, string title, string description, string target, int pointerRotation, float delayShowTime,
                           TutTextPosition textRootPosition, TutActionType actionType, params TutConditions[] tutorialConditions)
    {
        this.type = type;
        this.title = title;
        this.description = description;
        this.target = target;
        this.pointerRotation = pointerRotation;
        this.delayShowTime = delayShowTime;
        this.textRootPosition = textRootPosition;
        this.actionType = actionType;
        this.tutorialConditions = tutorialConditions;
    }
}
