/// <summary>
/// Expansion pack states: Missing is negative, then None, Downloaded and Installed ascend.
/// </summary>
public enum ExpansionPackStateType
{
	Missing = -1,
	None = 0,
	Downloaded = 1,
	Installed = 2
}
