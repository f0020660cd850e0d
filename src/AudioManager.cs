using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    [SerializeField] private AudioClip[] clips = new AudioClip[0];

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip with the given name ("Block", "Clone", "Multiplier") over whatever is
    /// already playing.
    /// </summary>
    public void PlaySound(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip != null && clip.name == name)
            {
                if (audioSource != null)
                {
                    audioSource.PlayOneShot(clip);
                }
                return;
            }
        }
        Debug.Log("Sound not found: " + name);
    }
}
