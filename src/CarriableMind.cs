/*
 * Carriable mind whose carry hooks do nothing; door scripts set Ready to true.
 */
using UnityEngine;

public class CarriableMind : CarriableObject
{
    Coroutine CoroutineSmallerAnim;
    Coroutine CoroutineBiggerAnim;

    public bool Ready;


    public override void StartCarrying()
    {
    }

    public override void StopCarrying()
    {
    }

}
