/*
 * Plays one-shot sound effects by enum type. Awake maps each AudioType to its inspector clip.
 * PlaySound takes a pooled object, plays the clip on its AudioSource, and returns the object to
 * the pool once the clip has finished.
 */
using UnityEngine;
using System.Collections.Generic;
public enum AudioType
{
    Change1,
    Change2,
    Create,
    Put,
    Click,
    Box,
    Move,
    Gather,
    Get,
}
public class AudioController:MonoSingleton<AudioController>
{
    public Transform content;

    public AudioClip Change1;
    public AudioClip Change2;
    public AudioClip Create;
    public AudioClip Put;
    public AudioClip Click;
    public AudioClip Box;
    public AudioClip Move;
    public AudioClip Gather;
    public AudioClip Get;

    public GameObject SoundClip;


    private Dictionary<AudioType, AudioClip> clipDic = new Dictionary<AudioType, AudioClip>();
    private void Awake()
    {
        // Each AudioType needs an entry here, or the clipDic lookup in PlaySound throws.
        clipDic.Add(AudioType.Change1, Change1);
        clipDic.Add(AudioType.Change2, Change2);
        clipDic.Add(AudioType.Create, Create);
        clipDic.Add(AudioType.Put, Put);
        clipDic.Add(AudioType.Click, Click);
        clipDic.Add(AudioType.Box, Box);
        clipDic.Add(AudioType.Move, Move);
        clipDic.Add(AudioType.Gather, Gather);
        clipDic.Add(AudioType.Get, Get);
    }

    public void PlaySound(AudioType type)
    {
        // When the player has muted sound, nothing is taken from the pool.
        if (GamePlayerDataModel.Instance.IsMute)
            return;
        GameObject clip = MonoSingleton<GameObjectPool>.Instance.CreateObject(SoundClip,content);
        AudioSource source = clip.GetComponent<AudioSource>();
        source.clip = clipDic[type];
        source.Play();
        // The object goes back to the pool after exactly the clip's length, so overlapping calls
        // each use their own source.
        MonoSingleton<GameObjectPool>.Instance.CloseGameObjectDelay(clip, clipDic[type].length);
    }
}
