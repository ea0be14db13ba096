/*
 * Counts PlayerPrefsManager.SpawnTime down each frame. When the count reaches zero and some stand
 * has neither a cat nor a box, it instantiates a box on the first such stand, saves the
 * CatObjectGroup state and restarts the countdown. The slider shows progress toward the next box.
 * Each tap on the spawn button also raises the saved TapBox counter and passes it to the
 * achievement popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 定時在空的座位上生成箱子；點擊生成按鈕可縮短一秒
/// </summary>
public class SpawnBox : MonoBehaviour
{
    private static SpawnBox instance = null;

    public static SpawnBox Instance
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
    private GameObject BoxPrefab; //箱子預置物

    [SerializeField]
    private GameObject ButtonSpawnBox; //生成按鈕

    [SerializeField]
    private Slider SliderSpawn; //生成按鈕上的進度條

    /// <summary>
    /// 距離下一個箱子的秒數，到0時若沒有空位就停在0等待
    /// </summary>
    public float SpawnTimer; //生成倒數

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        SpawnTimer = PlayerPrefsManager.SpawnTime;
        EventTriggerListener.Get(ButtonSpawnBox).onClick += OnClickEvent;
    }

    //倒數並生成箱子(教學第1~4步驟時被關閉)
    private void Update()
    {
        SpawnTimer -= Time.deltaTime;

        if (SpawnTimer <= 0)
        {
            // Holding the timer at 0 while every stand is full keeps the slider full, and a box
            // appears on the first frame a stand frees up.
            SpawnTimer = 0;

            if (CheckStandHasEmpty())
            {
                CloneBox();
                SpawnTimer = PlayerPrefsManager.SpawnTime;
            }
        }

        // Example: SpawnTime 10 with 4 seconds left gives 1 - 0.4 = 0.6; Clamp01 keeps the value
        // inside the slider's 0–1 range.
        SliderSpawn.value = Mathf.Clamp01(1 - SpawnTimer / PlayerPrefsManager.SpawnTime);
    }

    //是否有沒貓也沒箱子的座位
    public bool CheckStandHasEmpty()
    {
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            // A stand is empty only when both its CatSit and its BoxSit transforms have no
            // children.
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 &&
                SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                return true;
            }
        }
        return false;
    }

    //在第一個空位生成箱子：銅箱為最低等級，貓咪達5級後有7%機率為銀箱
    private void CloneBox()
    {
        int type = 0;
        int level = PlayerPrefsManager.MinLevel;

        // Silver needs MaxLevel 5 or more, then Random.Range(0, 100) < 7 accepts 7 of its 100
        // possible values.
        if (PlayerPrefsManager.MaxLevel >= 5 && Random.Range(0, 100) < 7)
        {
            type = 1;
            // The integer Random.Range excludes its upper bound, so MinLevel 2 yields a level from
            // 3 to 6.
            level = Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 5);
        }

        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            // Same emptiness test as CheckStandHasEmpty, so the box lands on the first stand that
            // check found.
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 &&
                SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject newBox = Instantiate(BoxPrefab);
                newBox.GetComponent<Box>().SetBoxData(type, level,
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit,
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                break;
            }
        }
    }

    //點擊生成按鈕
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonSpawnBox))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);
            // A tap can push the timer below zero; Update then clamps it and spawns on its next
            // frame if a stand is empty.
            SpawnTimer--;

            PlayerPrefsManager.TapBox++;
            // The counter is saved before AddTapBox, which rereads it from PlayerPrefsManager.
            PopupAchievement.Instance.AddTapBox();
        }
    }
}
