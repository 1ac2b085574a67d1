/// <summary>
/// The kinds of objective. Only the fetch quest exists so far.
/// </summary>
public enum ObjectiveType
{
    FetchQuest
}
