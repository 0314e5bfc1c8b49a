using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    private CanvasGroup menuCanvasGroup;
    private ShowPanels showPanels;         


    public MenuSettings menuSettingsData;         // Settings for the menu - menu fade speed, colors and such... 
    public UnityEngine.UI.Image fadeImage;                 // The fade that covers the whole screen



    private void Awake()
    {
        //Get references to components  
        menuCanvasGroup = GetComponent<CanvasGroup>();
        // Needs menuSettingsData and fadeImage assigned before Awake runs, or this line throws.
        fadeImage.color = menuSettingsData.sceneChangeFadeColor;
        showPanels = GetComponent<ShowPanels>();               // Get a reference to the ShowPanels component so that we can access the HideMenu function
    }


    public void HideDelayed()
    {
        showPanels.HideMenu();
    }

    /// <summary>
    /// Fades to endAlpha over menuFadeTime, hides the menu, then fades back to startAlpha over the
    /// same time.
    /// </summary>
    public IEnumerator FadeCanvasGroupAlpha(float startAlpha, float endAlpha, CanvasGroup canvasGroupToFadeAlpha)
    {
        float elapsedTime = 0.0f;
        float totalDuration = menuSettingsData.menuFadeTime;

        while (elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps its t, so overshooting elapsedTime still ends exactly at endAlpha.
            float currentAlpha = Mathf.Lerp(startAlpha, endAlpha, elapsedTime / totalDuration);
            canvasGroupToFadeAlpha.alpha = currentAlpha;
            yield return null; // Yielding null will wait until the next frame
        }
        // The menu is hidden at the midpoint, while fully at endAlpha.
        HideDelayed();

        Debug.Log("Coroutine done. Game started in same scene! Put your game starting stuff here.");

        // The timer restarts so the return fade takes the full duration.
        elapsedTime = 0.0f;
        totalDuration = menuSettingsData.menuFadeTime;

        while (elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;
            float currentAlpha = Mathf.Lerp(endAlpha, startAlpha, elapsedTime / totalDuration);
            canvasGroupToFadeAlpha.alpha = currentAlpha;
            yield return null; // Yielding null will wait until the next frame
        }
    }
}
