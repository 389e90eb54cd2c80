/*
 * Orbits the camera around the world origin on a random axis picked at start, keeping it pointed
 * at the origin while its distance slowly swells and shrinks.
 */
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour
{
    Vector3 randomRotation;
    Vector3 randomModRotation;

    void Start()
    {
        randomRotation = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        randomRotation = Vector3.Normalize(randomRotation);

        randomModRotation = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        randomModRotation = Vector3.Normalize(randomModRotation);
    }

    void Update()
    {
        // The distance repeats every 30 s, between 15 and 50. At t=0 the cosine is 1, giving
        // 15+1*35=50; at t=15 it is -1, giving 15+0=15.
        float distMod = 15 + Mathf.Pow(Mathf.Cos(Time.time * Mathf.PI / 15f) * 0.5f + 0.5f, 3f) * 35;

        Vector3 newCamPos = Quaternion.Euler(randomRotation * Time.time * 25) * (Vector3.up * distMod);

        transform.position = newCamPos;
        transform.LookAt(Vector3.zero);
    }
}
