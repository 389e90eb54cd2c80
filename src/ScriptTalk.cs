/*
 * Drives a talking animation from the loudness of a playing sound. Each frame, Update looks for an
 * AudioSource whose clip name contains tagSoundName. While that source plays, analyzeAudio sets
 * speakUp when the latest window of about 0.1 seconds is louder than the one before. The animation
 * offset moves forward while speakUp holds and backward otherwise, and the clip is sampled at that
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptTalk : NamedMonoBehaviour
{
    public GameObject character;
    public AnimationClip clip;

    public string tagSoundName;

    int mNumSamples = 1024;
    int mIncrement = 0;
    float[] mSamples;

    public float speakSpeed = 1;
    float speakCurrentOffset;
    bool speakUp;

    float previousSoundBuffer;
    float soundBuffer;
    float timeBuffer;

    AudioSource currentAudioSource;

    void Start()
    {
        mSamples = new float[mNumSamples];
    }

    void analyzeAudio()
    {
        currentAudioSource.GetOutputData(mSamples, 0);
        float sum = 0;
        for (int i = 0; i < mNumSamples; ++i)
        {
            sum += mSamples[i] * mSamples[i];
        }
        // Root mean square of the samples: if every sample is 0.5, the sum is 256, 256/1024 is
        // 0.25, and its square root is 0.5.
        float rmsValue = Mathf.Sqrt(sum / mNumSamples);

        if (rmsValue > 0)
            soundBuffer += rmsValue;

        // RMS values are summed frame by frame into soundBuffer; after more than 0.1 seconds, that
        // total is compared with the previous window's total and then reset.
        if (timeBuffer > 0.1f)
        {
            timeBuffer = 0;
            if (soundBuffer > previousSoundBuffer)
            {
                speakUp = true;
            }
            else
            {
                speakUp = false;
            }
            previousSoundBuffer = soundBuffer;
            soundBuffer = 0;
        }

        timeBuffer += Time.deltaTime;
    }

    void Update()
    {
        bool soundPlaying = true;

        var audioSources = FindObjectsOfType<AudioSource>();
        if (audioSources != null && audioSources.Length > 0)
        {
            List<AudioSource> sounds = new List<AudioSource>(audioSources);

            // Only the first AudioSource with a matching clip is checked; if it is not playing,
            // the sound counts as silent.
            AudioSource choosedSound = sounds.Find(obj => { return obj.clip != null ? obj.clip.name.Contains(tagSoundName) : false; });
            if (choosedSound != null && choosedSound.isPlaying)
            {
                currentAudioSource = choosedSound;
            }
            else
            {
                currentAudioSource = null;
                soundPlaying = false;
            }
        }
        else
        {
            currentAudioSource = null;
            soundPlaying = false;
        }

        if (soundPlaying)
        {
            analyzeAudio();
        }

        // With speakSpeed 1 at 50 frames per second, the offset moves by 0.02 seconds of clip time
        // per frame.
        if (speakUp && soundPlaying)
            speakCurrentOffset += speakSpeed * Time.deltaTime;
        else
            speakCurrentOffset -= speakSpeed * Time.deltaTime;

        speakCurrentOffset = Mathf.Clamp(speakCurrentOffset, 0, clip.length);

        // The clip is played and then set to speakCurrentOffset and sampled, so its pose follows
        // the offset rather than normal playback.
        character.GetComponent<Animation>()[clip.name].layer = 2;
        character.GetComponent<Animation>().clip = clip;
        character.GetComponent<Animation>().Play();
        character.GetComponent<Animation>()[clip.name].time = speakCurrentOffset;
        character.GetComponent<Animation>().Sample();
    }
}
