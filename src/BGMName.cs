//背景音樂，順序即為MusicManager.BGMClip的索引
public enum BGMName
{
    /// <summary>
    /// Value 0, so BGMClip needs an entry at index 0 for this track.
    /// </summary>
    Stage1
}
