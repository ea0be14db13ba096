/*
 * Represents one stand on the board. It exposes CatSit and BoxSit as the parents that cats and
 * boxes are seated under, toggles its merge-highlight mask, and shows or hides its decorations
 * from PlaceManager data for its stand id. On Start it derives its sprites' sorting orders from
 * its local height.
 */
using UnityEngine;

public class CatStand : MonoBehaviour
{
    [SerializeField]
    private Transform CatStandTransform = null;
    [SerializeField]
    private SpriteRenderer StandSprite = null;
    [SerializeField]
    private SpriteRenderer MaskSprite = null;
    [SerializeField]
    private SpriteRenderer StandFrontSprite = null;
    [SerializeField]
    private GameObject Mask = null;
    [SerializeField]
    private GameObject BallBlue = null;
    [SerializeField]
    private GameObject BallYellow = null;
    [SerializeField]
    private GameObject Bell = null;
    [SerializeField]
    private GameObject StairL = null;
    [SerializeField]
    private GameObject StairR = null;
    [SerializeField]
    private GameObject WoolGreen = null;
    [SerializeField]
    private GameObject WoolPurple = null;

    /// <summary>
    /// CatObjectGroup reads only the first child of each holder and uses childCount to tell whether
    /// the stand is occupied.
    /// </summary>
    public Transform CatSit;
    public Transform BoxSit;

    void Start()
    {
        if (CatStandTransform == null) {
            CatStandTransform = this.transform;
        }
        if (StandSprite != null) {
            // Sorting order is local y in hundredths, e.g. y = -2.35 gives -235, so stands are
            // layered by their height on the board.
            StandSprite.sortingOrder = Mathf.RoundToInt(CatStandTransform.localPosition.y * 100);
        }
        if (MaskSprite != null) {
            // The mask draws one step above the stand sprite so the highlight covers it.
            MaskSprite.sortingOrder = StandSprite.sortingOrder + 1;
        }
        if (StandFrontSprite != null) {
            // The front sprite shares the stand sprite's order.
            StandFrontSprite.sortingOrder = Mathf.RoundToInt(CatStandTransform.localPosition.y * 100);
        }
    }

    /// <summary>
    /// Shows the mask.
    /// 顯示或取消遮罩
    /// </summary>
    public void ShowMask(bool show)
    {
        Mask.SetActive(show);
    }

    /// <summary>
    /// Sets the toy object acvie.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void SetToyObjectAcvie(string id)
    {
        // Each decoration is optional: unassigned ones are skipped, and the rest are shown or
        // hidden by PlaceManager's answer for id.
        if (BallBlue != null) {
            BallBlue.SetActive(PlaceManager.Instance.ActiveBallBlue(id));
        }

        if (BallYellow != null) {
            BallYellow.SetActive(PlaceManager.Instance.ActiveBallYellow(id));
        }

        if (Bell != null) {
            Bell.SetActive(PlaceManager.Instance.ActiveBell(id));
        }

        if (StairL != null) {
            StairL.SetActive(PlaceManager.Instance.ActiveStairL(id));
        }

        if (StairR != null) {
            StairR.SetActive(PlaceManager.Instance.ActiveStairR(id));
        }

        if (WoolGreen != null) {
            WoolGreen.SetActive(PlaceManager.Instance.ActiveWoolGreen(id));
        }

        if (WoolPurple != null) {
            WoolPurple.SetActive(PlaceManager.Instance.ActiveWoolPurple(id));
        }
    }

    // 放置貓物件位置輔助線
    void OnDrawGizmos()
    {
        // Draws a red 3 by 3 square centred on CatSit in the editor, as a guide for placing the
        // seated cat.
        Gizmos.color = Color.red;
        if (CatSit != null) {
            Gizmos.DrawLine(new Vector3(CatSit.transform.position.x - 1.5f, CatSit.transform.position.y + 1.5f), new Vector3(CatSit.transform.position.x + 1.5f, CatSit.transform.position.y + 1.5f));
            Gizmos.DrawLine(new Vector3(CatSit.transform.position.x + 1.5f, CatSit.transform.position.y + 1.5f), new Vector3(CatSit.transform.position.x + 1.5f, CatSit.transform.position.y - 1.5f));
            Gizmos.DrawLine(new Vector3(CatSit.transform.position.x + 1.5f, CatSit.transform.position.y - 1.5f), new Vector3(CatSit.transform.position.x - 1.5f, CatSit.transform.position.y - 1.5f));
            Gizmos.DrawLine(new Vector3(CatSit.transform.position.x - 1.5f, CatSit.transform.position.y - 1.5f), new Vector3(CatSit.transform.position.x - 1.5f, CatSit.transform.position.y + 1.5f));
        }
    }
}
