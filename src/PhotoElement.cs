/*
 * Shows one cat in a photo grid. The cat is drawn with a hidden-look material until the player's
 * max level reaches its number. Once unlocked, tapping it opens the share popup for that cat.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0618


public class PhotoElement: MonoBehaviour
{
    [SerializeField] GameObject ElementBack;

    [SerializeField] Text TextNum;

    [SerializeField] Image ImageCatIcon;
    [SerializeField] Material CatNotDiscoverMaterial;

    private int ID;

    private void Start()
    {
        EventTriggerListener.Get(ElementBack).onClick += OnClickEvent;
    }

    public void SetElementData(int id)
    {
        ID = id;

        // Ids are clamped to 1 to 40 so the sprite lookup at id - 1 and the unlock check use a
        // valid cat number.
        if (ID < 1)
            ID = 1;
        if (ID > 40)
            ID = 40;

        // Single digits get a leading zero, so 7 becomes "07".
        TextNum.text =  ID < 10 ? "0" + ID.ToString() : ID.ToString();

        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(ID);

        if (PlayerPrefsManager.MaxLevel >= ID)
        {
            ImageCatIcon.material = null;
        }
        else
        {
            ImageCatIcon.material = CatNotDiscoverMaterial;
        }
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ElementBack))
        {
            // Cats above the player's max level ignore taps.
            if (PlayerPrefsManager.MaxLevel < ID)
                return;

            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupSharePhoto(ID);
        }
    }


}
