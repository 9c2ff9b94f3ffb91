/*
 * Swaps the texture of the second material on the object named cha1mesh. ChangeTexture takes
 * CharacterTextures[doorid], so doorid must index that array. ResetTexture sets the texture to
 * null.
 */
using UnityEngine;

public class LookAtMeSystem : MonoBehaviourHelper
{
    public DoorLookAtMe[] Doors;
    [HideInInspector]
    public Renderer CharacterRenderer;
    public Texture[] CharacterTextures;
      
    // Use this for initialization
    void Start()
    {
        CharacterRenderer = GameObject.Find("cha1mesh").GetComponent<Renderer>();

    }
    public void ChangeTexture(int doorid)
    {
        CharacterRenderer.materials[1].SetTexture("_MainTex", CharacterTextures[doorid]);
    }
    public void ResetTexture()
    {
        CharacterRenderer.materials[1].SetTexture("_MainTex", null);
    }

}
