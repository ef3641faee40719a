namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Draft through Stage5 run 0 to 5 implicitly; MaxStage aliases Stage5, so adding Stage6 also
/// requires moving MaxStage.
/// </summary>
public enum FlowwerStatus
{
    Draft = 0,
    Stage1,
    Stage2,
    Stage3,
    Stage4,
    Stage5,

    MaxStage = Stage5,

    /// <summary>
    /// Names of the stages as a field rule requires them, from the first stage (Draft) up to the
    /// last one before approval.
    /// </summary>
    Preparing = Draft,
    Prepared = Stage1,
    ReleaseApproval = Stage2,
    ForApproval = Stage3,
    Booked = Stage4,
    ReleaseBooking = Stage5,

    /// <summary>
    /// Not a stage: a field rule that keeps its factory defaults.
    /// </summary>
    FactoryDefaults = -2,

    /// <summary>
    /// Not a stage: no filter by status.
    /// </summary>
    Any = -1,

    /// <summary>
    /// Terminal states sit far above the stages, so comparing a status against MaxStage tells an
    /// in-progress stage apart from the end states.
    /// </summary>
    Rejected = 99,
    Approved = 100,

    Processed = 1000,

    DeletedAfterRejection = 10000,
}
