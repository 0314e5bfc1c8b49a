using UnityEngine;

/// <summary>
/// Holds the menu panel and hides it.
/// </summary>
public class ShowPanels : MonoBehaviour
{
    public GameObject menuPanel;

    public void HideMenu()
    {
        menuPanel.SetActive(false);
    }
}
