/// <summary>
/// Names the three special kinds that PlayerSelection stores in SpecialSingleton.
/// </summary>
public enum SpecialType
{
    Explosive,
    Line,
    Shield
}
