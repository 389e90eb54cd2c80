// Stand-in for NGUI: UIWidget, the sized and coloured base of the UI elements
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}
