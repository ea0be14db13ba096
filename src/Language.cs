//遊戲語系，名稱即為PlayerPrefsManager.NowLanguage所存的字串
public enum Language
{
    /// <summary>
    /// The ordinal also indexes TitleSystem.ButtonLanguage, so reordering remaps the language
    /// buttons.
    /// </summary>
    EN,
    ES,
    ZH_TW,
    ZH_CH,
    JA,
    KO,
    DE,
    FR,
    IT
}
