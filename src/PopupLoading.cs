/*
 * Loading overlay that only slides in and out on request.
 */
using UnityEngine;

public class PopupLoading : Popup
{
    private void Start()
    {

    }

    public void ShowLoading()
    {
        MoveInScreen();
    }

    public void HideLoading()
    {
        MoveOutScreen();
    }

}
