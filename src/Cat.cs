/*
 * A cat sits on a slot, earns money every 3 seconds and can be dragged onto another slot taken
 * from CatObjectGroup's CatStandList. SetCatData has to run first: it clamps the level, parents
 * the cat to its slot, plays the idle animation and starts the earning loop. On release the cat
 * tests every other slot. It swaps places with a cat or box it finds there, or it moves into an
 * empty slot. Dropping it on a cat of the same level below 40 merges the two into one cat a level
 * higher. Animation states are named "Lv" plus the level plus a suffix, so the level must match an
 * existing state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Cat : MonoBehaviour
{
    public int Level { get; private set; } //貓等級
    [SerializeField]
    private Transform CatTransform;
    [SerializeField]
    private Animator CatAnimator;
    [SerializeField]
    private SpriteRenderer CatSpriteRenderer;
    public Transform CatSit;
    public Transform BoxSit;
    [SerializeField]
    private GameObject MoneyEarnPrefab;
    [SerializeField]
    private GameObject FuseLightPrefab;
    
    void Start()
    {
    }

    /// <summary>設定貓所需的所有資料</summary>
    public void SetCatData(int level, Transform catSit, Transform boxSit)
    {
        //設定貓等級       
        Level = level;
        // The level is clamped to 1..40, e.g. 0 becomes 1 and 45 becomes 40, because it is also
        // used to build animation state names.
        if (Level < 1)
        {
            Level = 1;
        }
        if (Level > 40)
        {
            Level = 40;
        }

        //設定貓所在地點
        CatSit = catSit;
        BoxSit = boxSit;

        //放置貓
        CatTransform.SetParent(catSit);
        CatTransform.localPosition = Vector3.zero;

        //播放貓初始動畫
        CatAnimator.Play("Lv" + Level.ToString() + "_Wink");

        SingletonMono<CatObjectGroup>.Instance.CheckEarn();
        StartCoroutine(EarnMoney());
    }


    void OnMouseDown()
    {     
        if (SingletonMono<PopupManager>.Instance.HasOtherPageShow() || PlayerPrefsManager.IsRunTutorial)
        {
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so it returns 0, 1 or 2, one
        // per drag sound.
        switch (Random.Range(0, 3))
        {
            case 0:
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DragCat1);
                break;
            case 1:
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DragCat2);
                break;
            case 2:
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.DragCat3);
                break;
        }       

        // The cat moves to the "Drag Cat" sorting layer for the drag. OnMouseUp puts it back on
        // "Cat".
        CatSpriteRenderer.sortingLayerName = "Drag Cat";
        CatAnimator.Play("Lv" + Level.ToString() + "_Drag");
        SingletonMono<CatObjectGroup>.Instance.ShowMask(Level, this);
    }


    void OnMouseDrag()
    {
        // This runs every drag frame. If a popup or the tutorial appears mid-drag, the cat glides
        // back to its slot and the drag layer, animation and mask are undone.
        if (SingletonMono<PopupManager>.Instance.HasOtherPageShow() || PlayerPrefsManager.IsRunTutorial)
        {
            CatTransform.DOLocalMove(Vector3.zero, 0.1f);
            CatSpriteRenderer.sortingLayerName = "Cat";
            CatAnimator.Play("Lv" + Level.ToString() + "_Wink");
            SingletonMono<CatObjectGroup>.Instance.HideMask();
            return;
        }

        CatTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Z is forced to 0 so the cat stays on the 2D plane after the screen-to-world conversion.
        CatTransform.position = (Vector3.right * CatTransform.position.x) + (Vector3.up * CatTransform.position.y) + (Vector3.forward * 0f);

        // Until the tutorial is finished, the position is kept within x -1.2..5 and y 0..2.4; e.g.
        // a pointer at (6, -1) puts the cat at (5, 0).
        if (!PlayerPrefsManager.IsFinishTutorial) //教程時需限制貓被拖曳的範圍在蓋子上
        {
            if (CatTransform.position.x <= -1.2f)
            {
                CatTransform.position = (Vector3.right * -1.2f) + (Vector3.up * CatTransform.position.y) + (Vector3.forward * 0f);
            }
            if (CatTransform.position.x >= 5f)
            {
                CatTransform.position = (Vector3.right * 5f) + (Vector3.up * CatTransform.position.y) + (Vector3.forward * 0f);
            }
            if (CatTransform.position.y <= 0f)
            {
                CatTransform.position = (Vector3.right * CatTransform.position.x) + (Vector3.up * 0f) + (Vector3.forward * 0f);
            }
            if (CatTransform.position.y >= 2.4f)
            {
                CatTransform.position = (Vector3.right * CatTransform.position.x) + (Vector3.up * 2.4f) + (Vector3.forward * 0f);
            }
        }
    }

    void OnMouseUp()
    {
        if (SingletonMono<PopupManager>.Instance.HasOtherPageShow())
        {
            return;
        }

        CatSpriteRenderer.sortingLayerName = "Cat";
        CatAnimator.Play("Lv" + Level.ToString() + "_Wink");

        // The cat's own slot is skipped. CheckStandChild can change CatSit, so later passes
        // compare against the new slot.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++) //檢查貓是否靠近任一座位
        {
            if (CatSit == SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit)
            {
                continue;
            }

            CheckStand(i);
        }

        // The cat glides to local zero under its parent, which is the new slot if one was hit and
        // its old slot otherwise.
        CatTransform.DOLocalMove(Vector3.zero, 0.1f);
        SingletonMono<CatObjectGroup>.Instance.HideMask();
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
    }

    /// <summary>檢查單隻貓是否靠近任一貓位置，是則執行交換動作</summary>
    void CheckStand(int index)
    {
        // A hit is a 3 by 3 square around the slot centre; e.g. for a slot at (2, 1), a cat at
        // (3.4, 0) is inside and one at (3.6, 0) is not.
        float targetPositionX = SingletonMono<CatObjectGroup>.Instance.CatStandList[index].CatSit.position.x;
        float targetPositionY = SingletonMono<CatObjectGroup>.Instance.CatStandList[index].CatSit.position.y;

        if (CatTransform.position.x >= targetPositionX - 1.5f)
        {
            if (CatTransform.position.x <= targetPositionX + 1.5f)
            {
                if (CatTransform.position.y >= targetPositionY - 1.5f)
                {
                    if (CatTransform.position.y <= targetPositionY + 1.5f)
                    {
                        CheckStandChild(SingletonMono<CatObjectGroup>.Instance.CatStandList[index].CatSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[index].BoxSit);
                    }
                }
            }
        }
    }

    /// <summary>根據所靠近物件為空或有物件進行單隻貓執行動作</summary>
    void CheckStandChild(Transform catSit, Transform boxSit)
    {
        // The old slots are kept so that a displaced cat or box can move into them.
        Transform record0 = CatSit; //原本的座位
        Transform record1 = BoxSit;
        Cat target0 = null; //目標座位上的貓
        Box target1 = null;

        // The slot holds a cat, so the two trade slots and the other cat glides to this cat's old
        // slot.
        if (catSit.childCount > 0) //進行座位交換
        {
            target0 = catSit.GetChild(0).GetComponent<Cat>(); //獲取座位物件的子物件
            if (target0 != null)
            {
                CatSit = target0.CatSit;
                BoxSit = target0.BoxSit;

                target0.CatSit = record0;
                target0.BoxSit = record1;
                target0.transform.SetParent(target0.CatSit);
                target0.transform.DOLocalMove(Vector3.zero, 0.1f);

                // A merge comes after the swap, so this cat keeps the target slot and the old slot
                // is left empty. The target is unparented first because Destroy is deferred to the
                // end of the frame, and until then it would still count as the slot's child.
                if (target0.Level == Level && Level < 40) //拖曳到一樣的貓，進行升等
                {
                    target0.transform.SetParent(null);
                    Destroy(target0.gameObject);
                    DoCatCondo();
                }
            }
        }
        else if (boxSit.childCount > 0) //座位為空、盒子存在
        {
            target1 = boxSit.GetChild(0).GetComponent<Box>();
            if (target1 != null)
            {
                CatSit = target1.CatSit;
                BoxSit = target1.BoxSit;

                target1.CatSit = record0;
                target1.BoxSit = record1;
                target1.transform.SetParent(target1.BoxSit);
                target1.transform.DOLocalMove(Vector3.zero, 0.1f);
            }
        }
        else //座位、盒子同空
        {
            // Both are empty, so the cat simply takes the new slots.
            CatSit = catSit;
            BoxSit = boxSit;
        }

        CatTransform.SetParent(catSit);
    }

    /// <summary>拖曳到一樣的貓，進行升等</summary>
    private void DoCatCondo()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.FuseCat);
        Instantiate(FuseLightPrefab, CatSit.position, Quaternion.identity);
        // The experience flight is started with the level before the increment.
        SingletonMono<GameInfo>.Instance.DoFlyExp(Level, transform.position);

        Level++;
        CatTransform.localScale = Vector3.zero;
        CatTransform.DOScale(Vector3.one, 0.25f);
        CatAnimator.Play("Lv" + Level.ToString() + "_Wink");
        // Reaching a new highest level stores it, updates achievements and shows the new cat
        // popup. The shop exclamation appears for levels 5 and up, except 7 and 11.
        if (Level > PlayerPrefsManager.MaxLevel)
        {
            PlayerPrefsManager.MaxLevel = Level;
            PopupAchievement.Instance.AddReachCatLevel();
            SingletonMono<PopupManager>.Instance.ShowPopupNewCat(Level);
            if (Level >= 5 && Level != 7 && Level != 11)
            {
                SingletonMono<PageClick>.Instance.ShowExclamationShop();
            }
        }
        SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= 5);
        PlayerPrefsManager.FuseTimes++;
        PopupAchievement.Instance.AddFuseTimes();
        // Every merged level except 7 and 11 unlocks its shop element.
        if (Level != 7 && Level != 11)
        {
            PopupShop.Instance.UnlockShopElement(Level);
        }
        SingletonMono<CatObjectGroup>.Instance.CheckEarn();
        // While the tutorial is unfinished, a merge closes the step 4 tutorial popup.
        if (!PlayerPrefsManager.IsFinishTutorial)
        {
            SingletonMono<PopupManager>.Instance.ClosePopupTutorialStep4();
        }
    }


    /// <summary>每3秒產生溫度並收集</summary>
    IEnumerator EarnMoney()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            // The base amount depends on level and the active scene's build index. The total is
            // three times that base, and the amount added is doubled while DoubleMoneyTime is
            // positive; e.g. a base of 10 adds 30, or 60 when doubled. The floating label is given
            // totalGet, the value before doubling.
            float baseGet = Singleton<CatManager>.Instance.Earn(Level, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            float totalGet = baseGet * 3f;
            SingletonMono<GameInfo>.Instance.Money += totalGet * (PlayerPrefsManager.DoubleMoneyTime > 0 ? 2 : 1);
            GameObject money = Instantiate(MoneyEarnPrefab);
            money.GetComponent<MoneyEarn>().SetMoenyEarn(UIPosition.WorldToUI(SingletonMono<GameSystem>.Instance.Canvas1RectTransform, CatTransform.position), totalGet);
        }
    }


    /// <summary>購買IAP升等</summary>
    public void IAPUpgradeCat()
    {
        // The level is set to MinLevel without the 1..40 clamp, and only the animation is
        // refreshed.
        Level = PlayerPrefsManager.MinLevel;
        CatAnimator.Play("Lv" + Level.ToString() + "_Wink");       
    }

}
