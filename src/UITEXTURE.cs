/*
 * Polls each frame until this object's UITexture has a texture, then sets it once to clamp
 * wrapping, trilinear filtering and anisotropic level 9, and stops checking.
 */
using UnityEngine;

public class UITEXTURE : MonoBehaviour
{
    private UITexture textureUI;

    bool waitingForTexture = true;

    // Use this for initialization
    void Start()
    {
        textureUI = GetComponent<UITexture>();
    }

    // Update is called once per frame
    void Update()
    {
        if (waitingForTexture)
        {
            if (textureUI.mainTexture != null)
            {
                textureUI.mainTexture.wrapMode = TextureWrapMode.Clamp;
                textureUI.mainTexture.filterMode = FilterMode.Trilinear;
                textureUI.mainTexture.anisoLevel = 9;
                waitingForTexture = false;
            }

        }
    }
}
