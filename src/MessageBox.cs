/*
 * Shows a message in a TextMeshPro label and, as a coroutine, waits until input is enabled and
 * decide or cancel is triggered, then hides it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;
    [SerializeField] private TextMeshProUGUI textMesh;
    [SerializeField] private GameObject messageObj;

    // Start is called before the first frame update
    void Start()
    {
        messageObj.SetActive(false);
    }

    public IEnumerator Open(string msg)
    {
        textMesh.text = msg;
        messageObj.SetActive(true);

        // The do-while yields before its first check, so a press in the frame the box opens is not
        // seen.
        do
        {
            yield return null;
        } while (!PlayerInputManager.IsInputEnable || (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered));

        messageObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
