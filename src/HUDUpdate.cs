using UnityEngine;

/// <summary>
/// The content update of the first launch (Home -> HUD.checkUpdate): DBFacade fetches what the
/// server changed while the loading screen shows, and HUD.finishUpdate ends it.
/// </summary>
public class HUDUpdate : MonoBehaviour
{
    // False on the tutorial path: the tutorial stays on screen during the update, and its finish
    // button starts Home, so the update must not start Home itself.
    private bool startHome;

    public void startUpdate()
    {
        startHome = !HUD.Instance.isTutorial();
        if (startHome)
        {
            HUD.Instance.showLoadingScreen(true, LocalizationText.GetText("loadingUpdate"));
        }
        DBFacade.Instance.updateContent();
    }

    public void finishUpdate()
    {
        if (startHome)
        {
            HUD.Instance.showLoadingScreen(false);
            HUD.Instance.getHome().startHome();
        }
    }
}
