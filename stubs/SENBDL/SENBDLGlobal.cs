// Stand-in for SENBDL (the Sonic Ether bloom demo): SENBDLGlobal, which holds the demo's main cube
public static class SENBDLGlobal
{
	/// <summary>Set by the main cube when it wakes.</summary>
	public static SENBDLMainCube mainCube;
}
