/*
 * Gives UI buttons scene changes, click sounds and quitting. Each sound is played from an
 * AudioSource on a button found by its GameObject name, so the scene must contain active objects
 * with those exact names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public void onClick(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }

    public void onClickStart(string SceneName)
    {
        AudioSource audio = GameObject.Find("StartBtn").GetComponent<AudioSource>();
        if (audio != null)
        {
            Debug.Log("111");
            audio.Play();
        }
        SceneManager.LoadScene(SceneName);
    }

    public void onClickMaker()
    {
        GameObject.Find("MakerBtn").GetComponent<AudioSource>().Play();
    }

    public void onClickQuit()
    {
        GameObject.Find("ExitBtn").GetComponent<AudioSource>().Play();
        // Application.Quit has no effect in the Editor, so only the sound plays there.
        Application.Quit();
    }
}
