/// <summary>
/// Text sizes of the Google services popup, by what it tells about.
/// </summary>
public enum InforAskGoogle
{
    achievements = 30
}
