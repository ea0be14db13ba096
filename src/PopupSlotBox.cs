/*
 * Opens a cat box with a slot-machine animation and a one-time ad-paid upgrade. ShowSlotBox stores
 * the box type and target slots, sets CanUpgrade and starts PlaySlot. PlaySlot picks a level,
 * spins for 1.7 seconds, then shows the result. The first spin uses the level tables and then
 * offers the upgrade button. A finished rewarded ad spins again with CanUpgrade false, which adds
 * 1 or 2 levels and hides the button. Closing is refused while a spin runs. It spawns the cat for
 * Level at the stored slots, saves the group and destroys the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopupSlotBox : Popup
{
    [SerializeField] private GameObject CatPrefab;
    [SerializeField] private GameObject ButtonUpgrade;
    [SerializeField] private RectTransform ButtonUpgradeRectTransform;
    [SerializeField] private Text TextAsk;
    [SerializeField] private Image ImageCatIcon;
    [SerializeField] private RectTransform AwardCatRectTransform;
    [SerializeField] private Text TextCatName;
    [SerializeField] private Animator AnimatorImageSlotCat;
    [SerializeField] private RectTransform ImageSlotCatRectTransform;
    [SerializeField] private GameObject ButtonClose;
    [SerializeField] private RectTransform ButtonXRectTransform;
    [SerializeField] private Sprite[] SpriteTitleSurprise = new Sprite[7];
    [SerializeField] private Sprite[] SpriteTitleGift = new Sprite[7];
    [SerializeField] private GameObject ParitcleOpenBox;
    [SerializeField] private Image ImageTitle;

    /// <summary>
    /// 1 or 2 after clamping in ShowSlotBox; it selects the title sprites and the level table.
    /// </summary>
    private int BoxType;
    private int Stage;
    private int Level;
    /// <summary>
    /// True only from ShowSlotBox until the first spin ends. It decides both the table-based pick
    /// in MathLevel and whether the upgrade button is offered.
    /// </summary>
    private bool CanUpgrade = false;
    /// <summary>
    /// True while PlaySlot runs; a close click is ignored during that time.
    /// </summary>
    private bool SlotPlay = false;
    private GameObject ReadyBox;
    private Transform TargetBoxSit;
    private Transform TargetCatSit;

    // Start is called before the first frame update
    private void Start()
    {
        AddClickEvent(ButtonUpgrade, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowSlotBox(int boxType, Transform targetCatSit, Transform targetBoxSit, GameObject readyBox)
    {
        MoveInScreen();
        BoxType = boxType;
        Stage = SceneManager.GetActiveScene().buildIndex;
        if (BoxType < 1) BoxType = 1;
        if (BoxType > 2) BoxType = 2;
        if (BoxType == 1)
            ChangeTitle(SpriteTitleSurprise);
        else if (BoxType == 2)
            ChangeTitle(SpriteTitleGift);
        CanUpgrade = true;
        TargetBoxSit = targetBoxSit;
        TargetCatSit = targetCatSit;
        ReadyBox = readyBox;
        StartCoroutine(PlaySlot());
    }

    /// <summary>
    /// Picks the title sprite by language code, from index 0 for EN through 7 for IT. Unknown codes
    /// fall back to index 0.
    /// </summary>
    private void ChangeTitle(Sprite[] spriteTitle)
    {
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                ImageTitle.sprite = spriteTitle[0];
                break;
            case "ES":
                ImageTitle.sprite = spriteTitle[1];
                break;
            case "ZH_TW":
                ImageTitle.sprite = spriteTitle[2];
                break;
            case "ZH_CH":
                ImageTitle.sprite = spriteTitle[3];
                break;
            case "JA":
                ImageTitle.sprite = spriteTitle[4];
                break;
            case "DE":
                ImageTitle.sprite = spriteTitle[5];
                break;
            case "FR":
                ImageTitle.sprite = spriteTitle[6];
                break;
            case "IT":
                ImageTitle.sprite = spriteTitle[7];
                break;
            default:
                ImageTitle.sprite = spriteTitle[0];
                break;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonUpgrade))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The upgrade button is moved off screen during a spin, so this can only start an ad
            // while a result is showing.
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdsResult;
            SingletonMono<AdsManager>.Instance.ShowAds(options);
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            if (SlotPlay)
                return;
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            CloseSlotBox();
        }
    }

    private void AdsResult(ShowResult showResult)
    {
        // The loading popup closes for every result, but only a finished ad re-spins. A skip or
        // failure keeps the current Level and leaves the upgrade button as it was.
        SingletonMono<PopupManager>.Instance.ClosePopupLoading();
        switch (showResult)
        {
            case ShowResult.Finished:
                StartCoroutine(PlaySlot());
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    private IEnumerator PlaySlot()
    {
        SlotPlay = true;
        MathLevel();
        SlotActive(true);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStart);
        yield return new WaitForSeconds(1.7f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStop);
        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(Level);
        SlotActive(false);
        CheckHaveUpgrade(CanUpgrade);
        SlotPlay = false;
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound. For box type 1 with MinLevel 3 and MaxLevel
    /// 8, Range(4, 7) gives 4, 5 or 6. For box type 2 with MinLevel 3 and MaxLevel 12, Range(6, 9)
    /// gives 6, 7 or 8. When CanUpgrade is false the result is the previous Level plus 1 or 2.
    /// </summary>
    private void MathLevel()
    {
        // Box type 1 bounds both ends from MinLevel. Box type 2 bounds the top from MaxLevel. A
        // MaxLevel above 40 matches no branch and leaves Level unchanged before clamping.
        if (BoxType == 1 && CanUpgrade)
        {
            if (PlayerPrefsManager.MaxLevel <= 10)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 4);
            }
            else if (PlayerPrefsManager.MaxLevel > 10 && PlayerPrefsManager.MaxLevel <= 14)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 2, PlayerPrefsManager.MinLevel + 5);
            }
            else if (PlayerPrefsManager.MaxLevel > 14 && PlayerPrefsManager.MaxLevel <= 18)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 3, PlayerPrefsManager.MinLevel + 6);
            }
            else if (PlayerPrefsManager.MaxLevel > 18 && PlayerPrefsManager.MaxLevel <= 22)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 4, PlayerPrefsManager.MinLevel + 8);
            }
            else if (PlayerPrefsManager.MaxLevel > 22 && PlayerPrefsManager.MaxLevel <= 26)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 5, PlayerPrefsManager.MinLevel + 11);
            }
            else if (PlayerPrefsManager.MaxLevel > 26 && PlayerPrefsManager.MaxLevel <= 30)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 6, PlayerPrefsManager.MinLevel + 13);
            }
            else if (PlayerPrefsManager.MaxLevel > 30 && PlayerPrefsManager.MaxLevel <= 34)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 7, PlayerPrefsManager.MinLevel + 15);
            }
            else if (PlayerPrefsManager.MaxLevel > 34 && PlayerPrefsManager.MaxLevel <= 40)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 8, PlayerPrefsManager.MinLevel + 17);
            }
        }
        else if (BoxType == 2 && CanUpgrade)
        {
            if (PlayerPrefsManager.MaxLevel <= 10)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 2, PlayerPrefsManager.MaxLevel - 3);
            }
            else if (PlayerPrefsManager.MaxLevel > 10 && PlayerPrefsManager.MaxLevel <= 14)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 3, PlayerPrefsManager.MaxLevel - 3);
            }
            else if (PlayerPrefsManager.MaxLevel > 14 && PlayerPrefsManager.MaxLevel <= 18)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 5, PlayerPrefsManager.MaxLevel - 4);
            }
            else if (PlayerPrefsManager.MaxLevel > 18 && PlayerPrefsManager.MaxLevel <= 22)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 7, PlayerPrefsManager.MaxLevel - 5);
            }
            else if (PlayerPrefsManager.MaxLevel > 22 && PlayerPrefsManager.MaxLevel <= 26)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 9, PlayerPrefsManager.MaxLevel - 5);
            }
            else if (PlayerPrefsManager.MaxLevel > 26 && PlayerPrefsManager.MaxLevel <= 30)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 11, PlayerPrefsManager.MaxLevel - 6);
            }
            else if (PlayerPrefsManager.MaxLevel > 30 && PlayerPrefsManager.MaxLevel <= 40)
            {
                Level = Random.Range(PlayerPrefsManager.MinLevel + 12, PlayerPrefsManager.MaxLevel - 8);
            }
        }
        else
        {
            Level += Random.Range(1, 3);
        }
        if (Level < 1) Level = 1;
        // Both arms of the Stage test are 40, so Level is clamped to 1..40 in every scene.
        if (Level > (Stage == 1 ? 40 : 40)) Level = Stage == 1 ? 40 : 40;
    }

    /// <summary>
    /// True hides the result, close and upgrade controls and shows the spinning image with the
    /// animator's "Spin" on. False reverses this and names the cat for Level in the active scene.
    /// </summary>
    private void SlotActive(bool isActive)
    {
        TextAsk.text = isActive ? string.Empty : Singleton<LocaliztionManager>.Instance.LocaliztionText(1200012);
        TextCatName.text = isActive ? Singleton<LocaliztionManager>.Instance.LocaliztionText(1200011) : Singleton<CatManager>.Instance.Name(Level, SceneManager.GetActiveScene().buildIndex);
        ButtonXRectTransform.anchoredPosition = isActive ? Vector2.right * 10000 : Vector2.right * 340 + Vector2.up * 620;
        ButtonUpgradeRectTransform.anchoredPosition = isActive ? Vector2.right * 10000 : Vector2.up * -455;
        AwardCatRectTransform.anchoredPosition = isActive ? Vector2.right * 10000 : Vector2.up * 200;
        ImageSlotCatRectTransform.anchoredPosition = isActive ? Vector2.up * 600 : Vector2.right * 10000;
        AnimatorImageSlotCat.SetBool("Spin", isActive);
    }

    private void CheckHaveUpgrade(bool canUpgrade)
    {
        TextAsk.text = (canUpgrade) ? Singleton<LocaliztionManager>.Instance.LocaliztionText(1200012) : string.Empty;
        // Runs after SlotActive(false), which always puts the upgrade button back in view. This
        // call hides it again after an upgrade spin. Clearing CanUpgrade makes the next spin an
        // increment.
        ButtonUpgradeRectTransform.anchoredPosition = (canUpgrade) ? Vector2.up * -455 : Vector2.right * 10000;
        CanUpgrade = false;
    }

    private void CloseSlotBox()
    {
        MoveOutScreen();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        GameObject SpawnObject = Instantiate(CatPrefab);
        // The cat goes to the slots passed into ShowSlotBox, and DoFlyExp receives Level - 1.
        SpawnObject.GetComponent<Cat>().SetCatData(Level, TargetCatSit, TargetBoxSit);
        Instantiate(ParitcleOpenBox, SpawnObject.transform.position, Quaternion.Euler(-90, 0, 0));
        SingletonMono<GameInfo>.Instance.DoFlyExp(Level - 1, SpawnObject.transform.position);
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
        SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();
        // Removes the box object given to ShowSlotBox once its cat has been spawned and the group
        // saved.
        Destroy(ReadyBox);
    }
}
