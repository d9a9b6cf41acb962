using UnityEngine;

/// <summary>
/// Plays the object's sound; a pooled object taken again plays it from the start.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public void ResetData()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.Stop();
            source.Play();
        }
    }
}
