// Stand-in for SENBDL (the Sonic Ether bloom demo): SENBDLMainCube, the central cube whose glow colour the orbiting cubes invert
using UnityEngine;

public class SENBDLMainCube : MonoBehaviour
{
	public Color glowColor = Color.white;

	void Awake()
	{
		SENBDLGlobal.mainCube = this;
	}
}
