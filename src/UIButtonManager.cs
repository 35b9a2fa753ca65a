/*
 * Handles menu clicks: each plays a sound on a named object, then toggles panels inside the menu
 * copy kept across scenes, or quits the application.
 */
using UnityEngine;

public class UIButtonManager : MonoBehaviour
{
    public void onClickTimeOut()
    {
        GameObject.Find("TimeoutBG").GetComponent<AudioSource>().Play();
        // GameObject.Find returns only active objects, so a possibly hidden panel is reached
        // through Transform.Find from its active parent.
        GameObject stopSetting = GameObject.Find("Canvas_Menu(Clone)").transform.Find("StopSetting").gameObject;
        // Clicking again while the panel shows hides it, making the button a toggle.
        if (stopSetting.activeInHierarchy)
        {
            stopSetting.SetActive(false);
            return;
        }
        stopSetting.SetActive(true);
    }

    public void onClickAlbumIcon()
    {
        GameObject albumBig = GameObject.Find("AlbumIcon").transform.Find("AlbumBig").gameObject;
        GameObject album = GameObject.Find("Canvas_Menu(Clone)").transform.Find("Album").gameObject;
        // The large album image and the menu's album panel are switched together, keyed on the
        // image's state.
        if (albumBig.activeInHierarchy)
        {
            albumBig.SetActive(false);
            album.SetActive(false);
        }
        else
        {
            albumBig.SetActive(true);
            album.SetActive(true);
        }
        GameObject.Find("AlbumIcon").GetComponent<AudioSource>().Play();
    }

    public void onClickContinue()
    {
        GameObject.Find("Canvas_Menu(Clone)/StopSetting/Stop/ContinueBtn").GetComponent<AudioSource>().Play();
        GameObject stopSetting = GameObject.Find("Canvas_Menu(Clone)/StopSetting");
        if (stopSetting.activeInHierarchy)
        {
            stopSetting.SetActive(false);
            return;
        }
        stopSetting.SetActive(true);
    }

    public void onClickQuit()
    {
        GameObject.Find("Canvas_Menu(Clone)/StopSetting/Stop/ExitBtn").GetComponent<AudioSource>().Play();
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
