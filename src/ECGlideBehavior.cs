/*
 * Behavior whose Tick reports that it is finished on the first call.
 */
using UnityEngine;

public class ECGlideBehavior : ECBehavior
{
    public ECGlideBehavior()
    {
    }

    public override bool Tick(float dt)
    {
        return true;
    }
}
