/*
 * Sets a texture property on one of this renderer's shared materials when the object is enabled,
 * then disables itself. Awake first gives the renderer its own material instances, unless
 * isUsingSharedMaterials is set. Without that step, the swap would change the material asset for
 * every object that uses it.
 */
using UnityEngine;
using DG.Tweening;

public class OnEnableTextureSwap : NamedMonoBehaviour
{
	public Texture textureToSwapTo;
	public int matIndex;
	public string textureName = "_MainTex";
	public bool isUsingSharedMaterials = false;

    private Renderer cachedRenderer;

	void Awake()
    {
		cachedRenderer = GetComponent<Renderer>();
        // A material whose name contains "(Instance)" is treated as already instanced, so it is
        // not copied again.
        if(!isUsingSharedMaterials && cachedRenderer != null && !cachedRenderer.sharedMaterial.name.Contains("(Instance)"))
        {
            cachedRenderer.sharedMaterials = cachedRenderer.materials;
        }
	}
	
	void OnEnable()
    {
		if(cachedRenderer == null)
        {
            enabled = false;
            return;
        }
		Material mat = cachedRenderer.sharedMaterials[matIndex];
		if(mat == null)
        {
            enabled = false;
            return;
        }
		mat.SetTexture(textureName, textureToSwapTo);
        enabled = false;
	}
}
