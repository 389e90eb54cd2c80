using UnityEngine;

/// <summary>
/// Class that handle objects that will stop bullets. Place it on the object you don't want bullets to collide with.
/// </summary>
public class BulletStopper : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
