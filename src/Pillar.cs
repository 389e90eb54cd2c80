/*
 * Shows one character's progress on a pillar. A glow bar is scaled by the faith ratio, and a
 * material cutoff jumps when a soul is gained and eases back each frame. The glow colour fades in
 * on join and out on leave, and effects spawn on faith steps. Start links the pillar to its
 * character and reads the material's starting cutoff as the rest value.
 */
using UnityEngine;
using DG.Tweening;

public class Pillar : MonoBehaviour
{
    public CharacterBehaviour characterAssociated;
    public Transform vfxDestination;
    public Transform glowScale;
    public GameObject onFaithStep1VFXPrefab;
    public GameObject onFaithStep2VFXPrefab;
    public MeshRenderer glowMeshRenderer;
    public int glowIndex;
    public float onSoulCollectedCutoutValue;
    public float cutoutBaseValue;

    Tweener tweenerApparition;

    public float glowSpeed = 0.4f;

    public float currentCutoutValue;

    void Start()
    {
        if (characterAssociated != null)
            characterAssociated.pillarAssociated = this;

        currentCutoutValue = cutoutBaseValue = glowMeshRenderer.materials[glowIndex].GetFloat("_Cutoff");
        
    }

    public void OnPlayerJoined()
    {
        // Killing the running tween keeps a join and a leave from fading the same colour at once.
        if (tweenerApparition != null)
            tweenerApparition.Kill();

        // Fades the glow colour to opaque white over 0.5 s; OnPlayerLeft fades it to transparent.
        tweenerApparition = DOTween.To(() => glowMeshRenderer.materials[glowIndex].GetColor("_Color"), x => glowMeshRenderer.materials[glowIndex].SetColor("_Color", x),
                               new Color(1f, 1f, 1, 1), 0.5f);
    }

    public void OnPlayerLeft()
    {
        if (tweenerApparition != null)
            tweenerApparition.Kill();

        tweenerApparition = DOTween.To(() => glowMeshRenderer.materials[glowIndex].GetColor("_Color"), x => glowMeshRenderer.materials[glowIndex].SetColor("_Color", x),
                               new Color(1, 1f, 1, 0), 0.5f);
    }

    public void OnFaithUpdated(float faithRatio)
    {
        // Only the bar's height changes, clamped to 0..1, so a ratio of 1.4 shows a full bar.
        glowScale.transform.localScale = new Vector3(1, Mathf.Clamp(faithRatio, 0f, 1f), 1);
    }

    public void OnSoulGained()
    {
        currentCutoutValue = onSoulCollectedCutoutValue;
    }

    public void OnFaithStep1Completed()
    {
        if (onFaithStep1VFXPrefab != null)
        {
           GameObject.Instantiate(onFaithStep1VFXPrefab, transform.position, transform.rotation);
        }
    }

    public void OnFaithStep2Completed()
    {
        if (onFaithStep2VFXPrefab != null)
        {
            GameObject.Instantiate(onFaithStep2VFXPrefab, transform.position, transform.rotation);
        }
    }

    void Update()
    {
        // Eases back toward the starting cutoff by deltaTime times glowSpeed of the gap each
        // frame, about 0.7% per frame at 60 fps with 0.4.
        currentCutoutValue = Mathf.Lerp(currentCutoutValue, cutoutBaseValue, (Time.deltaTime * glowSpeed));
        
        glowMeshRenderer.materials[glowIndex].SetFloat("_Cutoff", currentCutoutValue);
    }
}
