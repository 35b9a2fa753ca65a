/*
 * Plays the start button's sound, creates the menu canvas once, keeps it across scene loads and
 * loads the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DontDestroyMenu : MonoBehaviour
{
    public GameObject Menu;
    private static GameObject clone;

    public static bool isHave=false;



    //当Button按钮触发时，如果还没有生成过Canvas_Menu，
    //就让它生成一次，生成过就不让它再生成了，因为Menu已经被保存下来了
    //最后跳转下一个场景
    public void btn(string sceneName)
    {
        AudioSource startAudio = GameObject.Find("StartBtn").GetComponent<AudioSource>();
        if (startAudio != null)
        {
            Debug.Log("111");
            startAudio.Play();
        }

        // isHave and clone are static, so every later click, from any instance, reuses the first
        // copy.
        if (!isHave)
        {
            clone = Instantiate(Menu);
            isHave = true;
        }
        DontDestroyOnLoad(clone);
        SceneManager.LoadScene(sceneName);
    }
}
