/*
 * Pulses this cube in a color opposite to the main cube's glow. Each frame it applies that same
 * color to both its emission and its Light.
 */
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour
{
    float pulseSpeed;
    float phase;

    Vector3 Vec3(float x)
    {
        return new Vector3(x, x, x);
    }

    void Start()
    {
        transform.localScale = Vec3(1.5f);
        pulseSpeed = UnityEngine.Random.Range(4f, 8f);
        phase = UnityEngine.Random.Range(0, 2 * Mathf.PI);
    }

    void Update()
    {
        Color newColor = SENBDLGlobal.mainCube.glowColor;
        // Inverting each channel gives the complement, e.g. a glow of (1, 0.2, 0) becomes (0, 0.8,
        // 1).
        newColor.r = 1 - newColor.r;
        newColor.g = 1 - newColor.g;
        newColor.b = 1 - newColor.b;
        newColor = Color.Lerp(newColor, Color.white, 0.1f);
        // The pulse factor (sin*0.49+0.51)^2 ranges from 0.0004 at the trough to 1 at the peak.
        newColor *= Mathf.Pow(Mathf.Sin(Time.time * pulseSpeed + phase) * 0.49f + 0.51f, 2f);
        GetComponent<Renderer>().material.SetColor("_EmissionColor", newColor);
        GetComponent<Light>().color = newColor;
    }
}
