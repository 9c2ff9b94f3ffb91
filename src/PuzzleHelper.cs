using UnityEngine;

public class PuzzleHelper : MonoBehaviourHelper
{
    public RainPuzzleSystem System;
    public EventGround GroundOwner;

    bool IsRaining;
    bool IsDarken;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Once the stage is finished the effects are left as they were and no longer follow the
        // player's distance.
        if(GroundOwner.StageFinished)
        {
            return;
        }
        float distance = Vector3.Distance(System.transform.position, GlobalGameCharacter.transform.position);

        // Flag names are swapped: IsDarken guards the rain within 10 units, IsRaining guards the
        // darkening within 30 units.
        if (distance < 10.0f && !IsDarken)
        {
            System.StartRaining();
            this.IsDarken = true;
        }
        else if (distance > 10.0f && this.IsDarken)
        {
            System.StopRaining();
            this.IsDarken = false;
        }

        if (distance < 30.0f && !IsRaining)
        {
            System.StartDarken();
            this.IsRaining = true;
        }
        else if (distance > 30.0f && this.IsRaining)
        {
            System.StopDarken();
            this.IsRaining = false;
        }
    }
}
