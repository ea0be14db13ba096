/*
 * Registers with LocaliztionManager from Awake until OnDestroy and fills the attached Text with
 * the string for ID, once in Start and again on each SetLocalization call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 掛在Text旁，依ID顯示目前語系的文字；切換語系時由LocaliztionManager.ChangeLanguage更新
/// </summary>
public class TextLocalization : MonoBehaviour
{
    public uint ID; //語系表ID
    public Language LanguageCheck; //最後套用的語系

    private Text ThisText;

    private void Awake()
    {
        ThisText = GetComponent<Text>();
        LocaliztionManager.AddTextLocalization(this);
    }

    private void Start()
    {
        SetLocalization(ID);
    }

    private void OnDestroy()
    {
        LocaliztionManager.RemoveTextLocalization(this);
    }

    //依ID設定文字
    public void SetLocalization(uint id)
    {
        // ID is kept even without a Text, so a later refresh still knows which string to show.
        ID = id;

        // 物件上沒有Text時略過
        if (ThisText == null)
            return;

        ThisText.text = LocaliztionManager.Instance.LocaliztionText(id);
    }
}
