/*
 * Interactable object that the player triggers with Space while standing in its trigger. Non-final
 * objects mark themselves completed, and a final object starts its ending once every object in the
 * manager's list is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryObject : MonoBehaviour {

    public bool IsFinal;
    public bool IsCompleted;
    public bool IsPlayerFront;

    public StoryObjectManager ObjManager;
    void Start()
    {
    }
    /// <summary>
    /// Returns true for an empty list; one uncompleted entry makes it false.
    /// </summary>
    protected bool IsStoryObjectsCompleted()
    {
        foreach (StoryObject story in ObjManager.StoryObjects)
        {
            if (!story.IsCompleted)
                return false;
        }
        return true;
    }

    protected virtual void Update()
    {
        if (IsPlayerFront && Input.GetKey(KeyCode.Space))
        {
            ShowDialogue();
        }
    }

    public virtual void DoEnding()
    {
    }
    void LoadNextScene()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public virtual void ShowDialogue()
    {
        if (!IsFinal)
            IsCompleted = true;

        if (IsFinal && IsStoryObjectsCompleted())
            DoEnding();
    }

    protected virtual void OnTriggerEnter(Collider obj)
    {
        // Set by any collider entering, not just the player.
        IsPlayerFront = true;
    }
    protected virtual void OnTriggerExit(Collider obj)
    {
        IsPlayerFront = false;
    }
}
