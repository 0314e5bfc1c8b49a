using System.Collections;
using UnityEngine;

public class Fade : MonoBehaviour
{
    private CanvasGroup menuCanvasGroup;
    private ShowPanels showPanels;         

    public MenuSettings menuSettingsData;         // Settings for the menu - menu fade speed, colors and such... 
    public UnityEngine.UI.Image fadeImage;                 // The fade that covers the whole screen

    private void Awake()
    {
        //Get references to components  
        menuCanvasGroup = GetComponent<CanvasGroup>();
        fadeImage.color = menuSettingsData.sceneChangeFadeColor;
        showPanels = GetComponent<ShowPanels>();               // Get a reference to the ShowPanels component so that we can access the HideMenu function
    }

    public void HideDelayed()
    {
        showPanels.HideMenu();
    }

    /// <summary>
    /// Fades the group from startAlpha to endAlpha over menuFadeTime, hides the menu, then fades
    /// back to startAlpha over the same time.
    /// </summary>
    public IEnumerator FadeCanvasGroupAlpha(float startAlpha, float endAlpha, CanvasGroup canvasGroupToFadeAlpha)
    {
        float elapsedTime = 0.0f;
        float totalDuration = menuSettingsData.menuFadeTime;

        while (elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;
            // Mathf.Lerp clamps t to 0..1, so when elapsedTime overshoots the duration the alpha
            // still lands exactly on endAlpha.
            float currentAlpha = Mathf.Lerp(startAlpha, endAlpha, elapsedTime / totalDuration);
            canvasGroupToFadeAlpha.alpha = currentAlpha;
            yield return null;
        }
        // Runs between the two fades, while alpha sits at endAlpha.
        HideDelayed();
        Debug.Log("Coroutine done. Game started in same scene! Put your game starting stuff here.");

        elapsedTime = 0.0f;
        totalDuration = menuSettingsData.menuFadeTime;

        while (elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;
            // Endpoints are swapped here, so this pass returns to startAlpha.
            float currentAlpha = Mathf.Lerp(endAlpha, startAlpha, elapsedTime / totalDuration);
            canvasGroupToFadeAlpha.alpha = currentAlpha;
            yield return null;
        }
    }
}
