/*
 * Runs a five-step first-play tutorial on one shared panel. Each ShowTutorialStepN sets Step,
 * swaps the text and cutout sprite, places a transparent click target and an animated hand, and
 * then slides the panel in. Steps 1, 2, 3 and 5 end when their target is tapped. The click handler
 * does the game action (creating a box, opening a box, or the first spawn) and slides the panel
 * out. For steps 1 to 3 it then starts WaitShow, which after half a second asks PopupManager for
 * the next step. Step 4 has no target and is closed from outside through CloseTutorialStep4.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupTutorial : Popup //教學相關介面
{
    /// <summary>
    /// Set in Awake, so it stays null until this panel has awoken, and it points at the most
    /// recently awoken panel.
    /// </summary>
    private static PopupTutorial instance = null;

    public static PopupTutorial Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    [SerializeField]
    private GameObject BoxPrefab;//箱子預置物

    [SerializeField]
    private RectTransform ImageBackStackRectTransform;//黑色遮罩

    [SerializeField]
    private RectTransform ImageTutorialBackRectTransform;//教學圖片遮罩的RectTransform

    [SerializeField]
    private Image ImageTutorialBack;//教學圖片遮罩

    /// <summary>
    /// Cutout sprites for steps 2 to 5, at indexes 0 to 3. Fewer than four entries would throw in
    /// the later steps.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteTutorialBack = new Sprite[4];//1:2:3:4的遮罩圖片

    [SerializeField]
    private Text TextInfo;//教學文字

    [SerializeField]
    private GameObject ButtonNext;//第一個教學步驟的透明按鈕(其他介面按鈕)

    [SerializeField]
    private RectTransform ButtonNextRectTransform;//其他介面按鈕的RectTransform

    [SerializeField]
    private GameObject ImageClickStep2;//第二個教學步驟的透明按鈕(背包介面左下)

    [SerializeField]
    private RectTransform ImageClickStep2RectTransform;//第二個教學步驟的RectTransform

    [SerializeField]
    private GameObject ImageClickStep3;//第三個教學步驟的透明按鈕(商店介面第一隻)

    [SerializeField]
    private RectTransform ImageClickStep3RectTransform;//第三個教學步驟的RectTransform

    [SerializeField]
    private GameObject ImageClickStep5;//第五個教學步驟的透明按鈕(生成按鈕)

    [SerializeField]
    private RectTransform ImageClickStep5RectTransform;//第五個教學步驟的RectTransform

    [SerializeField]
    private GameObject BottomLeftGroup;//左下船靠

    [SerializeField]
    private GameObject BottomRightGroup;//右下船靠

    [SerializeField]
    private GameObject TopCenterGroup;//上方的數字相關UI

    [SerializeField]
    private GameObject ButtonUpgrade;//升級按鈕

    [SerializeField]
    private GameObject ButtonSpawnBox;//生成按鈕

    [SerializeField]
    private GameObject CenterGrayBack1;//中間灰色底(數字部分)

    [SerializeField]
    private GameObject CenterGrayBack2;//中間灰色底(生成部分)

    [SerializeField]
    private RectTransform ImageHandRectTransform;//手指的RectTransform

    [SerializeField]
    private Animator ImageHandAnimator;//手指的Animator

    /// <summary>
    /// Each ShowTutorialStepN sets this first. The click handlers never change it.
    /// </summary>
    public int Step;//步驟

    //用於創造出第二步驟的箱子
    private Box Box1;

    //用於創造出第三步驟的箱子
    private Box Box2;

    //初始時用
    private void Awake()
    {
        instance = this;
    }

    //初始時用
    private void Start()
    {
        // Each handler is registered once and first checks that the clicked object is its own
        // target. A tap on any other registered object does nothing there.
        AddClickEvent(ButtonNext, Step1Click);
        AddClickEvent(ImageClickStep2, Step2Click);
        AddClickEvent(ImageClickStep3, Step3Click);
        AddClickEvent(ImageClickStep5, Step5Click);
    }

    //第一步驟
    public void ShowTutorialStep1()
    {
        Step = 1;

        TextInfo.text = LocaliztionManager.Instance.LocaliztionText(1200018);

        // Only step 1 uses the full black mask. Later steps move it off-screen and use the cutout
        // image instead.
        ImageBackStackRectTransform.anchoredPosition = Vector2.zero;

        // Unused elements are moved 10000 units right rather than deactivated, so they stay active
        // but out of view. Every step repositions all click targets, the hand and both masks, so
        // nothing from an earlier step stays visible.
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.right * 10000;
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 0 + Vector2.up * -575;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;

        ImageHandRectTransform.anchoredPosition = Vector2.right * 10000;

        // Hides the normal game UI and disables the SpawnBox component, so only the tutorial
        // responds. Step 5 brings back the spawn button and SpawnBox, and Step5Click restores the
        // rest.
        BottomLeftGroup.SetActive(false);
        BottomRightGroup.SetActive(false);
        TopCenterGroup.SetActive(false);
        ButtonUpgrade.SetActive(false);
        ButtonSpawnBox.SetActive(false);
        CenterGrayBack1.SetActive(false);
        CenterGrayBack2.SetActive(false);
        SpawnBox.Instance.enabled = false;

        MoveInScreen();
    }

    //第二步驟
    public void ShowTutorialStep2()
    {
        Step = 2;
        // Steps 2 to 4 clear this flag as they appear. WaitShow sets it true during the
        // half-second gap before each of them.
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = LocaliztionManager.Instance.LocaliztionText(1200019);

        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;

        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = SpriteTutorialBack[0];

        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 0 + Vector2.up * 125;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;

        ImageHandRectTransform.anchoredPosition = Vector2.right * 100 + Vector2.up * 0;

        MoveInScreen();

        // Tap steps play Beat. Step 4 plays Move instead.
        ImageHandAnimator.Play("Beat");
    }

    //第三步驟
    public void ShowTutorialStep3()
    {
        Step = 3;
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = LocaliztionManager.Instance.LocaliztionText(1200020);

        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;

        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = SpriteTutorialBack[1];

        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 340 + Vector2.up * 125;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;

        ImageHandRectTransform.anchoredPosition = Vector2.right * 445 + Vector2.up * 0;

        MoveInScreen();

        ImageHandAnimator.Play("Beat");
    }

    //第四步驟
    public void ShowTutorialStep4()
    {
        Step = 4;
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = LocaliztionManager.Instance.LocaliztionText(1200021);

        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;

        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = SpriteTutorialBack[2];

        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;

        ImageHandRectTransform.anchoredPosition = Vector2.right * 100 + Vector2.up * 0;

        MoveInScreen();

        // Step 4 plays Move and gets no click target, since all four targets are off-screen. It is
        // dismissed only through CloseTutorialStep4.
        ImageHandAnimator.Play("Move");

        // Clears the inherited IsShow flag after sliding in. No other step does this.
        IsShow = false;
    }

    //第五步驟
    public void ShowTutorialStep5()
    {
        Step = 5;

        TextInfo.text = LocaliztionManager.Instance.LocaliztionText(1200022);

        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;

        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = SpriteTutorialBack[3];

        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 0 + Vector2.up * -750;

        ImageHandRectTransform.anchoredPosition = Vector2.right * 135 + Vector2.up * -860;

        // Only the spawn button and SpawnBox come back here. The other hidden groups wait for
        // Step5Click.
        ButtonSpawnBox.SetActive(true);

        ImageHandAnimator.Play("Beat");

        SpawnBox.Instance.enabled = true;

        MoveInScreen();
    }

    //關閉第四步驟介面
    public void CloseTutorialStep4()
    {
        // Only slides the panel out. It neither changes Step nor starts WaitShow, so the caller
        // decides what follows.
        MoveOutScreen();
    }

    //第一步驟按鈕
    private void Step1Click(GameObject gameObjectClcik)
    {
        if (gameObjectClcik.Equals(ButtonNext))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Kept in Box1 for Step2Click to open. The second SetBoxData argument is the level, as
            // in ShopElement.CloneBox, so this is a level 1 box placed in stand 4's slots.
            Box1 = Instantiate(BoxPrefab).GetComponent<Box>();
            Box1.SetBoxData(0, 1, SingletonMono<CatObjectGroup>.Instance.CatStandList[4].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[4].CatSit);
            MoveOutScreen();
            // The panel slides out first, then WaitShow brings in step 2 half a second later.
            StartCoroutine(WaitShow(2));
        }
    }

    //第二步驟按鈕
    private void Step2Click(GameObject gameObjectClcik)
    {
        if (gameObjectClcik.Equals(ImageClickStep2))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
            // Opens the step 1 box before placing a second level 1 box on stand 5. Box1 is only
            // set by Step1Click, so step 2 depends on step 1 having been clicked.
            Box1.TutorialCommonDo();
            Box2 = Instantiate(BoxPrefab).GetComponent<Box>();
            Box2.SetBoxData(0, 1, SingletonMono<CatObjectGroup>.Instance.CatStandList[5].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[5].CatSit);
            MoveOutScreen();
            StartCoroutine(WaitShow(3));
        }
    }

    //第三步驟按鈕
    private void Step3Click(GameObject gameObjectClcik)
    {
        if (gameObjectClcik.Equals(ImageClickStep3))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
            // Opens the box that Step2Click placed. Box2 is only set there.
            Box2.TutorialCommonDo();
            MoveOutScreen();
            StartCoroutine(WaitShow(4));
        }
    }

    //第五步驟按鈕
    private void Step5Click(GameObject gameObjectClcik)
    {
        if (gameObjectClcik.Equals(ImageClickStep5))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);

            SpawnBox.Instance.SpawnTimer--;
            // Marked finished before the stand layout is saved. No WaitShow is started because no
            // step follows.
            PlayerPrefsManager.IsFinishTutorial = true;

            SingletonMono<CatObjectGroup>.Instance.SaveGroupState();

            MoveOutScreen();
            // Restores every group that ShowTutorialStep1 hid and re-enables SpawnBox.
            BottomLeftGroup.SetActive(true);
            BottomRightGroup.SetActive(true);
            TopCenterGroup.SetActive(true);
            ButtonUpgrade.SetActive(true);
            ButtonSpawnBox.SetActive(true);
            CenterGrayBack1.SetActive(true);
            CenterGrayBack2.SetActive(true);
            SpawnBox.Instance.enabled = true;
        }
    }

    //等待秒數顯示教學介面
    private IEnumerator WaitShow(int step)
    {
        // The flag is set before the delay, so it reads true for the half second between one panel
        // leaving and the next arriving.
        PlayerPrefsManager.IsRunTutorial = true;
        yield return new WaitForSeconds(0.5f);
        SingletonMono<PopupManager>.Instance.ShowPopupTutorial(step);
    }
}
