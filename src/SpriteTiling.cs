/*
 * Sets the shared material's texture scale every frame, in the editor too. It also scrolls the
 * texture offset by AnimationDirection per second.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteTiling : MonoBehaviour
{
    public Vector2 Tiling;
    public Vector2 AnimationDirection;

    
    public void Update()
    {
        GetComponent<Renderer>().sharedMaterial.mainTextureScale = Tiling;
        GetComponent<Renderer>().sharedMaterial.mainTextureOffset += AnimationDirection * Time.deltaTime;
    }
}
