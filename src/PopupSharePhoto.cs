/*
 * Shows one cat's icon and name in a share popup, and on Share captures the screen and passes the
 * image to NativeShare. ShowSharePhoto fills the card and slides the popup in. A Share click
 * deletes any old screenshot file, swaps the logo in for the close button, requests a capture,
 * then starts WaitScreenShot. That coroutine polls for the file and shares it only if the file
 * appears. Either way it restores the layout. Elements are hidden by moving their anchored
 * position to x = 10000.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupSharePhoto : Popup
{
    [SerializeField] private Image ImageCatIcon;
    [SerializeField] private Text TextName;
    [SerializeField] private RectTransform ImageLogoRectTransform;
    [SerializeField] private GameObject ButtonShare;
    [SerializeField] private GameObject ButtonClose;
    [SerializeField] private RectTransform ButtonCloseRectTransform;

    // Start is called before the first frame update
    private void Start()
    {
        AddClickEvent(ButtonShare, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    public void ShowSharePhoto(int id)
    {
        // Clamps id into 1..40 so the sprite and name lookups get an in-range level, e.g. 0
        // becomes 1 and 55 becomes 40.
        if (id < 1)
            id = 1;
        if (id > 40)
            id = 40;
        ImageCatIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
        TextName.text = Singleton<CatManager>.Instance.Name(id, SceneManager.GetActiveScene().buildIndex);
        ImageLogoRectTransform.anchoredPosition = Vector2.right * 10000;
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonShare))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Deleting the previous file first means the existence check in WaitScreenShot only
            // succeeds once the new capture has been written.
            if (System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
                System.IO.File.Delete(Application.persistentDataPath + "/ScreenShot.png");
            // The logo is placed in view and the close button moved away so the captured image
            // shows the logo but not the close button.
            ImageLogoRectTransform.anchoredPosition = Vector2.up * 875;
            ButtonCloseRectTransform.anchoredPosition = Vector2.right * 10000;
            ScreenCapture.CaptureScreenshot("ScreenShot.png");
            StartCoroutine(WaitScreenShot());
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

    private IEnumerator WaitScreenShot()
    {
        float Timer = 0f;
        // Polls until the file exists or about 5 seconds of summed deltaTime pass. After a timeout
        // nothing is shared, but the logo and close button are still put back.
        while (!System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Timer += Time.deltaTime;
            if (Timer >= 5f)
                break;
        }
        Timer = 0f;
        if (System.IO.File.Exists(Application.persistentDataPath + "/ScreenShot.png"))
            NativeShare.Share(Application.persistentDataPath + "/ScreenShot.png", string.Empty, string.Empty, true, "catcondonativeshare.test");
        ImageLogoRectTransform.anchoredPosition = Vector2.right * 10000;
        ButtonCloseRectTransform.anchoredPosition = Vector2.right * 370 + Vector2.up * 635;
    }
}
