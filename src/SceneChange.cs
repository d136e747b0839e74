/*
 * Disables player input, waits half a second in a coroutine, then loads the named scene; Load also
 * looks up the RPGSceneManager on the object named RPGScene, which must exist.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChange : MonoBehaviour
{
    private RPGSceneManager rpgSceneManager;

    public void Load(string scene)
    {
        rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
        PlayerInputManager.IsInputEnable = false;
        StartCoroutine(LoadCo(scene));
    }

    private IEnumerator LoadCo(string scene)
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(scene);
    }
}
