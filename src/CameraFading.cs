using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the camera to black: a black texture drawn over the whole screen, its alpha moving to the
/// target over the given duration.
/// </summary>
public class CameraFading : MonoBehaviour
{
    public float fadeDuration = 1f;

    private float alpha;
    private Texture2D fadeTexture;

    void Start()
    {
        fadeTexture = new Texture2D(1, 1);
    }

    public void FadeOut(float duration, float targetAlpha)
    {
        StartCoroutine(Fade(duration, targetAlpha));
    }

    IEnumerator Fade(float duration, float targetAlpha)
    {
        float startAlpha = alpha;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            alpha = Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration);
            yield return null;
        }
    }

    void OnGUI()
    {
        if (alpha > 0f)
        {
            GUI.color = new Color(0f, 0f, 0f, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
        }
    }
}
