/*
 * Paged photo album with pages 0 to 3. Each page hands every PhotoElement an id of NowPage * 10 +
 * i + 1. The next button is hidden on the last page and the back button on the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPhotoBook : Popup
{
    [SerializeField]
    private GameObject ButtonNext;
    [SerializeField]
    private GameObject ButtonBack;
    [SerializeField]
    private GameObject CloseButton;

    private int NowPage;

    [SerializeField]
    private List<PhotoElement> PhotoElementList = new List<PhotoElement>();

    private void Start()
    {
        AddClickEvent(ButtonNext, OnClickEvent);
        AddClickEvent(ButtonBack, OnClickEvent);
        AddClickEvent(CloseButton, OnClickEvent);
    }

    public void ShowPhotoBook()
    {
        MoveInScreen();

        // Opening always restarts at the first page, so the back button is hidden and the next
        // button shown before the elements are filled.
        NowPage = 0;

        if (NowPage == 0)
        {
            ButtonBack.SetActive(false);
            ButtonNext.SetActive(true);
        }

        SetPageData();
    }

    private void OnClickEvent(GameObject gameObjectClcik)
    {
        if (gameObjectClcik.Equals(ButtonNext))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            // Page 3 is the last; the button is hidden on reaching it, and this check stops extra
            // clicks from going past it.
            if (NowPage >= 3)
            {
                return;
            }
            NowPage++;

            if (!ButtonBack.activeSelf)
            {
                ButtonBack.SetActive(true);
            }

            if (NowPage >= 3)
            {
                ButtonNext.SetActive(false);
            }

            SetPageData();

        }
        if (gameObjectClcik.Equals(ButtonBack))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            if (NowPage <= 0)
            {
                return;
            }
            NowPage--;

            if (!ButtonNext.activeSelf)
            {
                ButtonNext.SetActive(true);
            }

            if (NowPage <= 0)
            {
                ButtonBack.SetActive(false);
            }

            SetPageData();
        }
        else if (gameObjectClcik.Equals(CloseButton))
        {
            MusicManager.Instance.PlaySound(SoundName.Buttons);

            MoveOutScreen();
        }
    }

    /// <summary>
    /// For example, element 0 on page 2 gets id 21, and with ten elements page 3 covers ids 31 to
    /// 40.
    /// </summary>
    private void SetPageData()
    {
        for (int i = 0; i < PhotoElementList.Count; i++)
        {
            PhotoElementList[i].SetElementData(NowPage * 10 + i + 1);
        }
    }

}
