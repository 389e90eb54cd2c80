/// <summary>
/// Float rolls only, so Rand.Range(0, 1) is a roll in [0, 1].
/// </summary>
public static class Rand
{
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
