/*
 * Builds and manages the board of cat stands. On start it clamps the saved level to 1–40, creates
 * six default stands plus one per unlocked level, restores each stand's saved cat or box, and
 * spawns boxes for time spent away. CatStandList holds the stands in creation order, and that
 * order is the index shared with the saved StandState list, so SpawnCatStand, RecoverState and
 * SaveGroupState must agree on it. Later calls scan the list to highlight mergeable cats, total
 * income, detect a board with no moves, and remove the five lowest cats. Unlocking a level appends
 * a stand and tweens the camera and board out to that level's layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CatObjectGroup : SingletonMono<CatObjectGroup>
{
    [SerializeField]
    private Transform ThisTransform = null;
    [SerializeField]
    private GameObject CatPrefab = null;
    [SerializeField]
    private GameObject BoxPrefab = null;
    [SerializeField]
    private Camera MainCamera = null;
    [SerializeField]
    private Transform BoardTransform = null;
    [SerializeField]
    private SpriteRenderer BoardSpriteRenderer = null;

    /// <summary>
    /// Indexed by PlaceManager.Type(id) in CloneCatStandPrefab, so every type returned for a stand
    /// id must be a valid index into this array (0–8 at its default size).
    /// </summary>
    [SerializeField]
    private GameObject[] CatStandPrefab = new GameObject[9];
    /// <summary>
    /// Stands in the order they were cloned. Indices 0–5 are Default_1 to Default_6, and index 6 +
    /// N - 2 is Level_N, so Level_2 is at 6 and Level_3 at 7. Saved state is matched to stands by
    /// this index.
    /// </summary>
    public List<CatStand> CatStandList = new List<CatStand>() { };
    /// <summary>
    /// Level whose stand and layout are already on screen; AddNewCatStand compares against it to
    /// ignore a repeated unlock.
    /// </summary>
    private int NowLevel = 0;

    /// <summary>
    /// Boxes still to hand out to empty stands while restoring. One is earned per full ten seconds
    /// away, and each box spawned in RecoverState uses one.
    /// </summary>
    private int SpawnBoxTime = 0;

    // Tweener
    private Tweener BoardSizeTweener = null;

    void Awake()
    {
        // Set in Awake so that other objects' Start methods can already reach this group through
        // Instance.
        Instance = this;
    }

    void Start()
    {
        if (ThisTransform == null) {
            ThisTransform = this.transform;
        }

        // Stands must exist before the move check, because that check scans CatStandList.
        RecoverCatStand();
        Instance.CheckNoMoreMove();
    }

    /// <summary>
    /// Clamps the saved level into 1–40 before anything reads it, then builds the stands. For
    /// levels above 1 it snaps the camera size, group position and board to that level's layout at
    /// once, with no tween; at level 1 the scene's own values stay.
    /// </summary>
    private void RecoverCatStand()
    {
        if (PlayerPrefsManager.Level < 1) {
            PlayerPrefsManager.Level = 1;
        }

        if (PlayerPrefsManager.Level > 40) {
            PlayerPrefsManager.Level = 40;
        }

        SpawnCatStand();

        if (PlayerPrefsManager.Level > 1) {
            MainCamera.orthographicSize = PlaceManager.Instance.CameraSize("Level_" + PlayerPrefsManager.Level);
            ThisTransform.position = PlaceManager.Instance.MoveTarget("Level_" + PlayerPrefsManager.Level);
            // The board's local x is the negated group x, and its y is 0 because only
            // Vector2.right is scaled; e.g. a target of (3, 1) puts the board at local (-3, 0).
            BoardTransform.localPosition = Vector2.right * PlaceManager.Instance.MoveTarget("Level_" + PlayerPrefsManager.Level).x * -1;
            // Only the width changes; the sprite's current height is kept.
            BoardSpriteRenderer.size = Vector2.right * PlaceManager.Instance.BoardWidth("Level_" + PlayerPrefsManager.Level) + Vector2.up * BoardSpriteRenderer.size.y;
        }

        // Recorded after the stands exist, so a later AddNewCatStand call for this same level does
        // nothing.
        NowLevel = PlayerPrefsManager.Level;
    }

    /// <summary>
    /// Clones the stands in the fixed index order and restores each one right after it is created.
    /// It then saves the result so that StandState matches the board that was built.
    /// </summary>
    private void SpawnCatStand()
    {
        // 計算時差
        SpawnBoxTime = (int)(new System.TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks).TotalSeconds / 10);

        // Elapsed seconds since LeaveTime divided by ten give the box allowance; e.g. 95 seconds
        // away gives 9 boxes. Before the tutorial is finished no boxes are granted.
        if (!PlayerPrefsManager.IsFinishTutorial) {
            SpawnBoxTime = 0;
        }

        // default 6 block
        for (int i = 1; i <= 6; i++) {
            // Each restore runs right after its clone, so the stand it needs is the last entry in
            // CatStandList.
            CloneCatStandPrefab("Default_" + i);

            // Recover state
            RecoverState(i - 1);
        }

        // spawn extend stand
        for (int i = 2; i <= PlayerPrefsManager.Level; i++) {
            // Level stands start at 2 because level 1 has only the default six. With the level
            // clamped to 40 there are at most 45 stands.
            if (i <= 40) {
                CloneCatStandPrefab("Level_" + i);

                // Recover state
                RecoverState(6 + i - 2);
            }
        }

        // Rewrites StandState from the built board, which also records the boxes just spawned for
        // time away.
        SaveGroupState();
    }

    /// <summary>
    /// Instantiates the prefab for the stand type of id and parents it under the group, keeping its
    /// local values. It then places the stand at PlaceManager's position for id and appends its
    /// CatStand to CatStandList.
    /// </summary>
    private void CloneCatStandPrefab(string id)
    {
        var newCatStand = Instantiate(CatStandPrefab[PlaceManager.Instance.Type(id)]);
        newCatStand.name = "CatStand_" + id;

        // Add Object To Scene
        newCatStand.transform.SetParent(ThisTransform, false);
        newCatStand.transform.localPosition = PlaceManager.Instance.SetPosition(id);
        CatStand script = newCatStand.GetComponent<CatStand>();

        // Set Active
        script.SetToyObjectAcvie(id);

        // Add To List
        CatStandList.Add(script);
    }

    /// <summary>
    /// Restores the stand at index from the saved list, where State 0 means empty, 1 a box and 2 a
    /// cat. Indexes past the saved list are skipped, so stands added since the last save start with
    /// nothing.
    /// </summary>
    private void RecoverState(int index)
    {
        if (index >= PlayerPrefsManager.StandState.Count) return;
        if (PlayerPrefsManager.StandState.Count <= 0) return;

        // 沒有 Spawn Cat or Box
        if (PlayerPrefsManager.StandState[index].State == 0 && SpawnBoxTime > 0) {
            // An empty stand takes one box from the away allowance, and stands are filled in index
            // order until SpawnBoxTime reaches 0.
            int type = 0;
            int level = PlayerPrefsManager.MinLevel;

            // Once MaxLevel is 5 or more, each box has a 7 in 100 chance of being type 1, with a
            // level from MinLevel + 1 to MinLevel + 4 because the integer Random.Range excludes
            // its max; e.g. MinLevel 3 gives 4–7. Otherwise it is a type 0 box at MinLevel.
            if (PlayerPrefsManager.MaxLevel >= 5 && Random.Range(0, 100) < 7) {
                type = 1;
                level = Random.Range(PlayerPrefsManager.MinLevel + 1, PlayerPrefsManager.MinLevel + 5);
            }

            var newBox = Instantiate(BoxPrefab);
            newBox.GetComponent<Box>().SetBoxData(type, level,
                CatStandList[index].BoxSit,
                CatStandList[index].CatSit);

            SpawnBoxTime--;
        } else if (PlayerPrefsManager.StandState[index].State == 1) {
            // 有盒子
            var newBox = Instantiate(BoxPrefab);
            // Saved boxes and cats go on the last stand in the list. That is the stand for index,
            // because this runs right after that stand is cloned.
            newBox.GetComponent<Box>().SetBoxData(
                PlayerPrefsManager.StandState[index].BoxType,
                PlayerPrefsManager.StandState[index].Level,
                CatStandList[CatStandList.Count - 1].BoxSit,
                CatStandList[CatStandList.Count - 1].CatSit);
        } else if (PlayerPrefsManager.StandState[index].State == 2) {
            // 有貓
            var newCat = Instantiate(CatPrefab);
            // Cats take CatSit first and BoxSit second, the reverse of the argument order passed
            // to Box.SetBoxData.
            newCat.GetComponent<Cat>().SetCatData(
                PlayerPrefsManager.StandState[index].Level,
                CatStandList[CatStandList.Count - 1].CatSit,
                CatStandList[CatStandList.Count - 1].BoxSit);
        }
    }

    /// <summary>
    /// 新的區塊開啟:
    /// (1)執行
    ///     1. 新的椅子地板添加，添加到CatStandList
    ///     2. 相機、ObjectGroup和Board拉遠
    ///     3. 彈窗: 解鎖新地區(自動關閉)
    /// </summary>
    /// <param name="level">Level.</param>
    public void AddNewCatStand(int level)
    {
        // Unlocking the level already shown is ignored, so the stand is not cloned twice.
        if (NowLevel == level) return;
        NowLevel = level;

        // The new stand is only appended; no saved state is restored onto it.
        CloneCatStandPrefab("Level_" + level);

        // Camera size change
        if (MainCamera.orthographicSize != PlaceManager.Instance.CameraSize("Level_" + level)) {
            // Each layout change tweens over one second and is skipped when the target already
            // matches.
            MainCamera.DOOrthoSize(PlaceManager.Instance.CameraSize("Level_" + level), 1);
        }

        if (ThisTransform.position != (Vector3)PlaceManager.Instance.MoveTarget("Level_" + level)) {
            ThisTransform.DOMove(PlaceManager.Instance.MoveTarget("Level_" + level), 1);
        }

        if (BoardTransform.localPosition !=  Vector3.right * PlaceManager.Instance.MoveTarget("Level_" + level).x * -1) {
            BoardTransform.DOLocalMove(Vector3.right * PlaceManager.Instance.MoveTarget("Level_" + level).x * -1, 1);
        }

        if (BoardSpriteRenderer.size != Vector2.right * PlaceManager.Instance.BoardWidth("Level_" + level) +
            Vector2.up * BoardSpriteRenderer.size.y) {

            // A still-running size tween is killed first so that two tweeners never write the
            // sprite size at once.
            if (BoardSizeTweener != null && BoardSizeTweener.IsPlaying()) {
                BoardSizeTweener.Kill();
            }

            // Only the width is tweened; the height is captured now and kept.
            BoardSizeTweener = DOTween.To(() => {
                return BoardSpriteRenderer.size;
            }, x => {
                BoardSpriteRenderer.size = x;
            }, Vector2.right * PlaceManager.Instance.BoardWidth("Level_" + level) + Vector2.up * BoardSpriteRenderer.size.y, 1);
        }

        // 彈出解鎖新地區
        PopupManager.Instance.ShowPopupNewLand();
    }

    /// <summary>
    /// Shows the mask.
    /// 顯示可合成遮罩
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="dragCat">Drag cat.</param>
    public void ShowMask(int level, Cat dragCat)
    {
        // Turns on the mask of every stand whose first seated child is a cat of the given level.
        // The dragged cat is skipped so it does not highlight its own stand. Masks are never
        // switched off here; HideMask does that.
        Cat nextCat = null;
        for (int i = 0; i < CatStandList.Count; i++) {
            if (CatStandList[i].CatSit.childCount > 0) {
                nextCat = CatStandList[i].CatSit.GetChild(0).GetComponent<Cat>();
                if (nextCat != null) {
                    if (nextCat.Level == level && dragCat != nextCat) {
                        CatStandList[i].ShowMask(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the mask.
    /// 隱藏所有家具遮罩
    /// </summary>
    public void HideMask()
    {
        for (int i = 0; i < CatStandList.Count; i++) {
            CatStandList[i].ShowMask(false);
        }
    }

    /// <summary>
    /// Saves the state of the group.
    /// </summary>
    public void SaveGroupState()
    {
        // Nothing is saved during the tutorial, so the tutorial board does not replace the saved
        // stands.
        if (!PlayerPrefsManager.IsFinishTutorial) return;

        Cat nextCat = null;
        Box nextBox = null;
        // Adds one entry per stand in CatStandList order so RecoverState can match entries by
        // index. A seated cat takes precedence over a box, and a box over an empty stand.
        var stateList = new List<PlayerPrefsManager.StandStateStruct>();
        for (int i = 0; i < CatStandList.Count; i++) {
            if (CatStandList[i].CatSit.childCount > 0) {
                nextCat = CatStandList[i].CatSit.GetChild(0).GetComponent<Cat>();
                if (nextCat != null) {
                    stateList.Add(new PlayerPrefsManager.StandStateStruct(2, 0, nextCat.Level));
                }
            } else if (CatStandList[i].BoxSit.childCount > 0) {
                nextBox = CatStandList[i].BoxSit.GetChild(0).GetComponent<Box>();
                if (nextBox != null) {
                    stateList.Add(new PlayerPrefsManager.StandStateStruct(1, nextBox.BoxType, nextBox.SpawnLevel));
                }
            } else if (CatStandList[i].CatSit.childCount == 0 && CatStandList[i].BoxSit.childCount == 0) {
                stateList.Add(new PlayerPrefsManager.StandStateStruct());
            }
        }
        // Replaces the whole saved list.
        PlayerPrefsManager.StandState = stateList;
    }

    /// <summary>
    /// 計算會得到多少錢
    /// </summary>
    public void CheckEarn()
    {
        // Sums CatManager.Earn for each seated cat's level in the active scene and stores the
        // total as the income rate; empty stands and boxes add nothing.
        Cat nextCat = null;
        float nextEarn = 0;

        for (int i = 0; i < CatStandList.Count; i++) {
            if (CatStandList[i].CatSit.childCount > 0) {
                nextCat = CatStandList[i].CatSit.GetChild(0).GetComponent<Cat>();
                if (nextCat != null) {
                    // 計算收入
                    nextEarn += CatManager.Instance.Earn(nextCat.Level, SceneManager.GetActiveScene().buildIndex);
                }
            }
        }

        GameInfo.Instance.MoneyEarn = nextEarn;
    }

    /// <summary>
    /// Checks the no more move.
    /// 是否沒有可以移動的地方
    /// </summary>
    public void CheckNoMoreMove()
    {
        // Returns as soon as any stand has no cat seated, whether it is empty or boxed, or two
        // seated cats share a level, since either case leaves a move. The popup shows only when
        // every stand has something in CatSit and no two seated cats share a level.
        Cat firstCat = null, secondCat = null;
        for (int i = 0; i < CatStandList.Count; i++) {
            if (CatStandList[i].CatSit.childCount > 0) {
                firstCat = CatStandList[i].CatSit.GetChild(0).GetComponent<Cat>();
                if (firstCat != null) {
                    for (int j = i + 1; j < CatStandList.Count; j++) {
                        if (CatStandList[j].CatSit.childCount > 0) {
                            secondCat = CatStandList[j].CatSit.GetChild(0).GetComponent<Cat>();
                            if (secondCat != null && firstCat.Level == secondCat.Level) {
                                return;
                            }
                        } else {
                            return;
                        }
                    }
                }
            } else {
                return;
            }
        }
        PopupManager.Instance.ShowPopupNoMoreMove();
    }

    /// <summary>
    /// Removes the lowest5 building.
    /// </summary>
    public void RemoveLowest5Building()
    {
        // Collects every seated cat, and stops with no change if a seated child has no Cat
        // component.
        Cat nextCat = null;
        List<Cat> catList = new List<Cat>() { };
        for (int i = 0; i < CatStandList.Count; i++) {
            if (CatStandList[i].CatSit.childCount > 0) {
                nextCat = CatStandList[i].CatSit.GetChild(0).GetComponent<Cat>();
                if (nextCat != null) {
                    catList.Add(nextCat);
                } else {
                    return;
                }
            }
        }

        // sort
        for (int i = 0; i < catList.Count; i++) {
            // Swap-based selection sort into ascending level, so indices 0–4 end up as the five
            // lowest cats.
            for (int j = i + 1; j < catList.Count; j++) {
                if (catList[i].Level > catList[j].Level) {
                    catList = SwapCat(catList, i, j);
                }
            }
        }

        // destroy low 5 cat
        Destroy(catList[0].gameObject);
        Destroy(catList[1].gameObject);
        Destroy(catList[2].gameObject);
        Destroy(catList[3].gameObject);
        Destroy(catList[4].gameObject);

        // Destroy takes effect only at the end of the frame, so income and saved state are
        // recomputed a frame later, once the cats are gone from their stands.
        StartCoroutine(WaitSave());
    }

    /// <summary>
    /// 互換位置
    /// </summary>
    /// <returns>The cat list.</returns>
    /// <param name="catList">Cat list.</param>
    /// <param name="indexA">First index.</param>
    /// <param name="indexB">Second index.</param>
    private List<Cat> SwapCat(List<Cat> catList, int indexA, int indexB)
    {
        // Swaps in place; the returned list is the same instance that was passed in.
        Cat tmp = catList[indexA];
        catList[indexA] = catList[indexB];
        catList[indexB] = tmp;
        return catList;
    }

    private IEnumerator WaitSave()
    {
        yield return null;
        CheckEarn();
        SaveGroupState();
    }

    void OnApplicationPause(bool pause)
    {
    }
}
