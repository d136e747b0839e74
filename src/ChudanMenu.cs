/*
 * Saves the game to the temporary save file after SetSaveDataSprite, then loads the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 中断メニューからタイトルに戻るために中断セーブ後にタイトルシーンをロードする処理
/// </summary>
public class ChudanMenu : MonoBehaviour
{
    [SerializeField]
    private SaveManager saveManager;
    [SerializeField]
    private SceneChange sceneChange;
    public void SaveDataChudan()
    {
        saveManager.SetSaveDataSprite();
        saveManager.SaveDataAll("SaveFileTemp.es3", true);
        sceneChange.Load("Title");
    }
}
