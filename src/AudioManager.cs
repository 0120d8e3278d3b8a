/*
 * Plays the game's sounds: one AudioSource per ChannelType on a lasting "~AudioManager" object,
 * with clips loaded by name from Resources (Audio/<name>), at the volume the settings give the
 * channel (music, audience or effects, from Off to Highest).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    private readonly Dictionary<ChannelType, AudioSource> channels = new Dictionary<ChannelType, AudioSource>();

    private readonly string audioPath = "Audio/";

    public static AudioManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("~AudioManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AudioManager>();
        }
        return instance;
    }

    private AudioSource GetChannel(ChannelType _channel)
    {
        AudioSource source;

        if (!channels.TryGetValue(_channel, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            channels[_channel] = source;
        }
        return source;
    }

    public void PlayAudio(ChannelType _channel, string _clipName)
    {
        AudioSource source = GetChannel(_channel);

        source.clip = Resources.Load<AudioClip>(audioPath + _clipName);
        source.volume = GetVolume(_channel);
        source.Play();
    }

    /// <summary>
    /// Plays one of the clips, picked at random.
    /// </summary>
    public void PlayAudio(ChannelType _channel, string[] _clipNames)
    {
        PlayAudio(_channel, _clipNames[Random.Range(0, _clipNames.Length)]);
    }

    public void StopAudio(ChannelType _channel)
    {
        GetChannel(_channel).Stop();
    }

    public void SetLoop(bool _loop, ChannelType _channel)
    {
        GetChannel(_channel).loop = _loop;
    }

    public void FadeOut(float _duration, ChannelType _channel)
    {
        StartCoroutine(FadeOutChannel(GetChannel(_channel), _duration));
    }

    IEnumerator FadeOutChannel(AudioSource _source, float _duration)
    {
        float startVolume = _source.volume;
        AudioClip fadingClip = _source.clip;

        for (float t = 0; t < _duration; t += Time.deltaTime)
        {
            // A clip played on the channel meanwhile ends the fade.
            if (_source.clip != fadingClip)
            {
                yield break;
            }
            _source.volume = startVolume * (1f - t / _duration);
            yield return null;
        }

        _source.Stop();
        _source.volume = startVolume;
    }

    /// <summary>
    /// Sets every channel to the volume the settings now give it.
    /// </summary>
    public void UpdateVolume()
    {
        foreach (KeyValuePair<ChannelType, AudioSource> channel in channels)
        {
            channel.Value.volume = GetVolume(channel.Key);
        }
    }

    private float GetVolume(ChannelType _channel)
    {
        SETTING_TYPE settingType = SETTING_TYPE.VOL_SFX;

        switch (_channel)
        {
            case ChannelType.BACKGROUND:
            case ChannelType.MUSICPLAYER:
                settingType = SETTING_TYPE.VOL_BGM;
                break;
            case ChannelType.ENVIRONMENT_1:
            case ChannelType.ENVIRONMENT_2:
            case ChannelType.ENVIRONMENT_BG:
                settingType = SETTING_TYPE.VOL_AUD;
                break;
        }

        return SettingManager.Instance.GetSettingValue(settingType) / (float)SETTING_VOLUME.Highest;
    }

    public bool GetBGMIsPlaying()
    {
        return GetChannel(ChannelType.BACKGROUND).isPlaying;
    }
}
