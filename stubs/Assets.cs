// Stand-ins for the third-party assets the game's scripts use (not their makers' code): the HUD
// panel animator, the camera glitch image effect and the bird flock.
using UnityEngine;

public enum CSFHIAnimableState { disappeared, appeared }

/// <summary>HUD panel: appearing shows its children, disappearing hides them.</summary>
public class InterfaceAnimManager : MonoBehaviour
{
    public CSFHIAnimableState currentState = CSFHIAnimableState.disappeared;

    public void startAppear(bool instant) { Show(true); currentState = CSFHIAnimableState.appeared; }
    public void startDisappear(bool instant) { Show(false); currentState = CSFHIAnimableState.disappeared; }

    void Show(bool visible)
    {
        foreach (Transform child in transform) child.gameObject.SetActive(visible);
    }
}

/// <summary>Camera image effect; it is only switched on.</summary>
public class GlitchEffect : MonoBehaviour { }

/// <summary>Flock of birds; it is only found and switched on and off.</summary>
public class FlockController : MonoBehaviour { }
