/*
 * Each enable assigns the texture to this object's UITexture, if it has one, then disables itself.
 */
using UnityEngine;

public class OnEnableSetUITexture : NamedMonoBehaviour
{
	public Texture texture;

	
	void OnEnable()
    {
		UITexture uiTexture = GetComponent<UITexture>();
		if(uiTexture != null)
        {
			uiTexture.mainTexture = texture;
		}
        enabled = false;
	}
}
