// Stands in for the title scene file (scene 0): the start, language and delete buttons, and the
// start button's label, which follows the language.
using System;
using System.Linq;
using UnityEngine;
using static Scene;

public static class TitleScene
{
    public static void Build()
    {
        Go("Main Camera").AddComponent<Camera>().orthographicSize = 10;
        GameObject canvasObject = new GameObject("Canvas", typeof(RectTransform));
        Add<Canvas>(canvasObject);
        Transform canvas = canvasObject.transform;

        TitleSystem title = Add<TitleSystem>(Go("TitleSystem"));
        GameObject start = Button("ButtonStart", canvas);
        Add<TextLocalization>(Text("TextStart", start.transform).gameObject).ID = 1000001;
        Set(title, "ButtonStart", start);
        Set(title, "ButtonLanguage", Enum.GetNames(typeof(Language)).Select(l => Button("Button" + l, canvas)).ToArray());
        Set(title, "ButtonDelete", Button("ButtonDelete", canvas));
    }
}
