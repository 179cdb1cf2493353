/// <summary>
/// Target of the Debug alias in ZlibWrapper.cs, which calls none of its members.
/// </summary>
public static class AngelicaDebug
{
}
