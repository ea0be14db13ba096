/*
 * Routes the start, delete and language buttons through one click handler. Start sets IsRunTitle
 * and loads the scene stored in PlayerPrefsManager.CurrentStage; delete clears saved preferences;
 * a language button's array position is cast to Language and passed to LocaliztionManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 標題場景(場景0)：開始遊戲、切換語系、刪除存檔
/// </summary>
public class TitleSystem : MonoBehaviour
{
    [SerializeField]
    private GameObject ButtonStart; //開始按鈕

    [SerializeField]
    private GameObject[] ButtonLanguage = new GameObject[9]; //語系按鈕，依Language排列

    [SerializeField]
    private GameObject ButtonDelete; //刪除存檔按鈕

    private void Start()
    {
        EventTriggerListener.Get(ButtonStart).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonDelete).onClick += OnClickEvent;
        for (int i = 0; i < ButtonLanguage.Length; i++)
        {
            // Empty slots are skipped, so fewer than nine language buttons may be assigned.
            if (ButtonLanguage[i] != null)
                EventTriggerListener.Get(ButtonLanguage[i]).onClick += OnClickEvent;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonStart))
        {
            PlayerPrefsManager.IsRunTitle = true;
            SceneManager.LoadScene(PlayerPrefsManager.CurrentStage);
        }
        else if (gameObjectClick.Equals(ButtonDelete))
        {
            PlayerPrefsManager.DeleteAll();
        }
        else
        {
            for (int i = 0; i < ButtonLanguage.Length; i++)
            {
                // A null slot never matches the clicked object; slot i maps to Language i, so slot
                // 2 selects ZH_TW.
                if (gameObjectClick.Equals(ButtonLanguage[i]))
                {
                    LocaliztionManager.ChangeLanguage((Language)i);
                    break;
                }
            }
        }
    }
}
