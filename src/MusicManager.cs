/*
 * Plays looping or one-shot background music and overlapping sound effects from two AudioSources,
 * picking clips by casting BGMName and SoundName to array indices. Mute flags are written to
 * PlayerPrefsManager whenever they change and reapplied in Awake, so they carry over between
 * sessions.
 */
using UnityEngine;

public class MusicManager : SingletonMono<MusicManager>
{
    [SerializeField]
    private AudioSource BGMSource; //背景音樂播放器

    [SerializeField]
    private AudioSource SoundSource; //音效播放器

    [SerializeField]
    private AudioClip[] BGMClip = new AudioClip[1]; //依BGMName排列

    [SerializeField]
    private AudioClip[] SoundClip = new AudioClip[15]; //依SoundName排列

    private void Awake()
    {
        // 套用存下的靜音設定
        BGMSource.mute = PlayerPrefsManager.IsMuteBGM;
        SoundSource.mute = PlayerPrefsManager.IsMuteSound;
    }

    //播放背景音樂
    public void PlayBGM(BGMName bgmName, bool loop)
    {
        // Casting the enum to int means the clip array must follow enum order; an array shorter
        // than the enum throws here.
        BGMSource.clip = BGMClip[(int)bgmName];
        BGMSource.loop = loop;
        BGMSource.Play();
    }

    //播放一次音效
    public void PlaySound(SoundName soundName)
    {
        // PlayOneShot does not replace the source's clip, so rapid sounds can overlap.
        SoundSource.PlayOneShot(SoundClip[(int)soundName]);
    }

    //背景音樂靜音
    public void SetBGMMute(bool isMute)
    {
        PlayerPrefsManager.IsMuteBGM = isMute;
        BGMSource.mute = isMute;
    }

    //音效靜音
    public void SetSoundMute(bool isMute)
    {
        PlayerPrefsManager.IsMuteSound = isMute;
        SoundSource.mute = isMute;
    }
}
