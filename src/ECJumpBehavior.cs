/// <summary>
/// Jump behavior whose tick ends at once by returning true.
/// </summary>
public class ECJumpBehavior : ECBehavior
{
	public ECJumpBehavior()
	{
	}

	public override bool Tick(float dt)
	{
		return true;
	}
};
