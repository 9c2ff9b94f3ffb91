/*
 * Drives the rain puzzle's weather from the player's distance. Each frame until the owner's stage
 * is finished, it measures the distance from RainPuzzleSystem to the character. It then starts or
 * stops rain and darkening. The IsRaining and IsDarken flags make each System call happen only
 * when the player crosses a threshold.
 */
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
        if(GroundOwner.StageFinished)
        {
            return;
        }
        float distance = Vector3.Distance(System.transform.position, GlobalGameCharacter.transform.position);

        // Rain within 10 units, darkening within 30 units.
        if (distance < 10.0f && !IsRaining)
        {
            System.StartRaining();
            this.IsRaining = true;
        }
        else if (distance > 10.0f && this.IsRaining)
        {
            System.StopRaining();
            this.IsRaining = false;
        }

        if (distance < 30.0f && !IsDarken)
        {
            System.StartDarken();
            this.IsDarken = true;
        }
        else if (distance > 30.0f && this.IsDarken)
        {
            System.StopDarken();
            this.IsDarken = false;
        }
    }
}
