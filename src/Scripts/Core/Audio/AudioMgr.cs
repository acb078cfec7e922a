/*
 * Plays one-shot effects and looping music on the two AudioSources given to Init, finding each
 * clip by its enum value's name. The user mute and the temporary mute are stored apart and OR-ed
 * onto both sources whenever either changes. Init must run first, because the mute setters and the
 * play methods all read _cfg.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效和背景音乐
/// </summary>
public class AudioMgr
{
    public class Config
    {
        public AudioSource seAs;
        public AudioSource bgmAs;
        public Dictionary<string, AudioClip> seClips;
        public Dictionary<string, AudioClip> bgmClips;
    }

    private Config _cfg;
    private bool _mute;
    private bool _tempMute;

    /// <summary>
    /// 声音开关关闭时静音
    /// </summary>
    public bool mute
    {
        get => _mute;
        set
        {
            _mute = value;
            UpdateMute();
        }
    }

    /// <summary>
    /// 临时静音（比如播放视频广告时）
    /// </summary>
    public bool tempMute
    {
        get => _tempMute;
        set
        {
            _tempMute = value;
            UpdateMute();
        }
    }

    public void Init(Config config)
    {
        _cfg = config;
        UpdateMute();
    }

    public void PlaySe(SE se)
    {
        // PlayOneShot lets effects overlap on one source. A name missing from seClips makes the
        // dictionary indexer throw KeyNotFoundException.
        _cfg.seAs.PlayOneShot(_cfg.seClips[se.ToString()]);
    }

    public void PlayBgm(BGM bgm)
    {
        _cfg.bgmAs.clip = _cfg.bgmClips[bgm.ToString()];
        _cfg.bgmAs.loop = true;
        _cfg.bgmAs.Play();
    }

    private void UpdateMute()
    {
        // For example, with the sound switch off (mute true), an ad ending (tempMute set to false)
        // still leaves both sources muted.
        var isMute = _mute || _tempMute;
        _cfg.seAs.mute = isMute;
        _cfg.bgmAs.mute = isMute;
    }
}
