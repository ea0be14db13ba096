/*
 * A box on a slot drops in with a short bounce, then wobbles every few seconds until it is clicked
 * and turns into a cat. SetBoxData has to run right after the box is created: it parents the box
 * to its slot, starts the drop coroutine (which chains into the endless shake loop), clamps type
 * and spawn level, and picks the sprite. A click opens a type 0 box at once, while types 1 and 2
 * go to a popup with both slots and this object. Opening creates a cat on the same slots, saves
 * the group state, counts the open and destroys the box.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Box : MonoBehaviour
{
    public int BoxType { get; private set; } //盒子類型（銅、銀、金）
    [SerializeField]
    private Transform BoxTransform;
    [SerializeField]
    private SpriteRenderer BoxSpriteRenderer;
    public int SpawnLevel; //盒子孵化貓的等級
    public Transform BoxSit;
    public Transform CatSit;
    [SerializeField]
    private GameObject CatPrefab;
    [SerializeField]
    private Sprite[] BoxSprite = new Sprite[3];
    [SerializeField]
    private GameObject ParitcleOpenBox;

    void Start()
    {
    }
   

    /// <summary>設定盒子所需的所有資料</summary>
    public void SetBoxData(int boxType, int spawnLevel, Transform boxSit, Transform catSit)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.BoxShow);
        BoxTransform.SetParent(boxSit);
        StartCoroutine(PlayDrop());

        //設定盒子類型
        BoxType = boxType;
        // Any type outside 0..2 falls back to 0, which also keeps the BoxSprite index in range.
        if (BoxType > 2 || BoxType < 0)
        {
            BoxType = 0;
        }

        //設定盒子生成貓的等級
        SpawnLevel = spawnLevel;
        // The level is clamped to 1..40 first and then raised to MinLevel, so MinLevel has the
        // last word; e.g. spawnLevel 0 with MinLevel 3 becomes 1, then 3.
        if (SpawnLevel < 1)
        {
            SpawnLevel = 1;
        }
        if (SpawnLevel > 40)
        {
            SpawnLevel = 40;
        }
        if (SpawnLevel < PlayerPrefsManager.MinLevel)
        {
            SpawnLevel = PlayerPrefsManager.MinLevel;
        }

        //設定盒子所擺的位置
        BoxSit = boxSit;
        CatSit = catSit;

        //根據類型改變圖片
        BoxSpriteRenderer.sprite = BoxSprite[BoxType];
    }

    /// <summary>盒子生成後，掉落動畫</summary>
    IEnumerator PlayDrop()
    {
        // The box starts 0.25 above its slot, falls in 0.15 s, rises to 0.0625 and falls again.
        // Each wait equals the tween length, so the moves never overlap.
        BoxTransform.localPosition = (Vector3.up * 0.25f);
        BoxTransform.DOLocalMove(Vector3.zero, 0.15f, false);

        yield return new WaitForSeconds(0.15f);
        BoxTransform.DOLocalMove(Vector3.up * 0.0625f, 0.15f, false);

        yield return new WaitForSeconds(0.15f);
        BoxTransform.localPosition = (Vector3.up * 0.0625f);
        BoxTransform.DOLocalMove(Vector3.zero, 0.15f, false);
        yield return new WaitForSeconds(0.15f);

        // The shake loop starts only after the box has landed, and it lasts as long as this object
        // does.
        StartCoroutine(PlayShake());
    }

    IEnumerator PlayShake() //以3秒為單位不斷晃動
    {
        while (true)
        {
            // Rotation is reset before and after each burst so that every wobble starts and ends
            // upright.
            yield return new WaitForSeconds(3f);

            BoxTransform.localRotation = Quaternion.identity;
            BoxTransform.DORotate(Vector3.forward * -5f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.zero, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.forward * 5f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.zero * -5f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.forward * -5f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.zero, 0.1f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.forward * 5f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            BoxTransform.DORotate(Vector3.zero, 0.05f);
            yield return new WaitForSeconds(0.05f);

            BoxTransform.localRotation = Quaternion.identity;
        }
    }


    public void OnMouseDown()
    {
        // Clicks do nothing while another page is shown or the tutorial runs. The tutorial opens
        // the box through TutorialCommonDo instead.
        if (SingletonMono<PopupManager>.Instance.HasOtherPageShow() || PlayerPrefsManager.IsRunTutorial)
        {
            return;
        }

        if (BoxType == 0) //銅盒直接開
        {
            CommonDo();
        }
        else if (BoxType == 1 || BoxType == 2) //銀盒、金盒看影片或花費水晶獲得
        {
            SingletonMono<PopupManager>.Instance.ShowPopupSlotBox(BoxType, CatSit, BoxSit, gameObject);
        }
    }

    /// <summary>教學時開盒子</summary>
    public void TutorialCommonDo()
    {
        CommonDo();
    }

    /// <summary>正常開盒子</summary>
    void CommonDo()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        GameObject catOBJ = Instantiate(CatPrefab);
        catOBJ.GetComponent<Cat>().SetCatData(SpawnLevel, CatSit, BoxSit);
        // The cat is placed on the slots before the save, so the saved group state includes it.
        SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
        Instantiate(ParitcleOpenBox, catOBJ.transform.position, Quaternion.Euler(-90f, 0f, 0f));
        PlayerPrefsManager.OpenBoxTimes++;
        PopupAchievement.Instance.AddOpenBoxes();

        SingletonMono<CatObjectGroup>.Instance.CheckNoMoreMove();
        Destroy(gameObject);
    }

    /// <summary>購買IAP升等</summary>
    public void IAPUpgradeLevel()
    {
        // MinLevel is copied without the 1..40 clamp that SetBoxData applies.
        SpawnLevel = PlayerPrefsManager.MinLevel;
    }
}
