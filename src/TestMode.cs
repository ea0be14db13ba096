/*
 * Debug panel with public actions that raise the level, add money and spawn a box at the first
 * free cat stand. Start shows the panel only when IsTestMode is set and otherwise moves it off
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestMode : MonoBehaviour
{
    [SerializeField] private RectTransform TestGroupRectTransform;
    [SerializeField] private InputField InputFieldLv;
    [SerializeField] private GameObject BoxPrefab;

    [SerializeField] private bool IsTestMode;

    private void Start()
    {
        if (IsTestMode)
        {
            TestGroupRectTransform.anchoredPosition = Vector2.up * 925;
        }
        else
        {
            TestGroupRectTransform.anchoredPosition = Vector2.right * 10000;
        }
    }

    private void Update()
    {

    }

    #region AddLevel
    public void AddLevel()
    {
        SingletonMono<GameInfo>.Instance.Level += 1;
    }
    #endregion

    #region AddMoney
    public void AddMoney()
    {
        SingletonMono<GameInfo>.Instance.Money += 1000000;
    }
    #endregion

    #region SpawnCat
    public void SpawnCat()
    {
        int lv;
        // Only a whole number from 1 to 40 in the level field is accepted; anything else does
        // nothing.
        if (!int.TryParse(InputFieldLv.text, out lv) || lv < 1 || lv > 40) return;
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            // A stand counts as free only when both its cat slot and its box slot have no
            // children. The first free stand gets the box, the group state is saved and the loop
            // stops, so a full group spawns nothing.
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject BoxOjbect = Instantiate(BoxPrefab);
                BoxOjbect.GetComponent<Box>().SetBoxData(0, lv, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                break;
            }
        }
    }
    #endregion
}
