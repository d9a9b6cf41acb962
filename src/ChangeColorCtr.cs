/*
 * Plays a short color flash on every renderer of the object and its children: each one's current
 * material color is saved and replaced by FlashColor, then restored after Duration seconds.
 * isPlaying makes Play ignore calls while a flash runs, so the saved colors are never the flash
 * color itself.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The hit flash: tints every renderer of the object red for a moment.
/// </summary>
public class ChangeColorCtr : MonoBehaviour
{
    public Color FlashColor = Color.red;

    public float Duration = 0.1f;

    private bool isPlaying;

    public void Play()
    {
        if (!isPlaying)
        {
            StartCoroutine(Flash());
        }
    }

    private IEnumerator Flash()
    {
        isPlaying = true;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        Color[] colors = new Color[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            colors[i] = renderers[i].material.color;
            renderers[i].material.color = FlashColor;
        }
        yield return new WaitForSeconds(Duration);
        for (int i = 0; i < renderers.Length; i++)
        {
            // A renderer destroyed during the wait is skipped.
            if (renderers[i] != null)
            {
                renderers[i].material.color = colors[i];
            }
        }
        isPlaying = false;
    }
}
