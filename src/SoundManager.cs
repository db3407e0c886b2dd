/*
 * Plays game sounds through two AudioSources: every OneShotSound fires its clip on the shared
 * effect source, and at Start the manager applies saved on/off preferences by muting or unmuting
 * the BGM and effect sources.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OneShotSound
{
    public AudioClip clip;
    public float leastGap = 0.1f;
    bool isOff = false;
    /// <summary>
    /// PlayOneShot layers clips on the one effect source, so overlapping sounds do not cut each
    /// other off, and a muted source plays them silently.
    /// </summary>
    public void Play()
    {
        SoundManager.GetInstance.EffectAudioSource.PlayOneShot(clip);
    }
}

public class SoundManager : Singleton<SoundManager>
{
    public bool isBgmOn;
    public BoolSaver bgmOnOffSaver;
    public bool isEffectOn;
    public BoolSaver effectOnOffSaver;
    /// <summary>
    /// Shared by all OneShotSound instances through the singleton.
    /// </summary>
    public AudioSource EffectAudioSource;
    public AudioSource BGMAudioSource;
    public OneShotSound upgradeSound;
    public OneShotSound btnSound;
    public OneShotSound endingLoseSound;
    public OneShotSound endingWinSOund;
    public OneShotSound fireworkSound;
    public OneShotSound mergeSound;
    public OneShotSound jamSound;
    public OneShotSound coinSound;
    public OneShotSound setCardSound;
    public OneShotSound unitDieSound;
    public OneShotSound redUnitHitSound;
    public OneShotSound bluenitHitSound;
    public OneShotSound yellowUnitHitSound;
    public OneShotSound yellowUnitBoomSound;
    public OneShotSound greenUnitBoomSound;
    public OneShotSound redmagicExplosionSound;
    public OneShotSound blueMagicStunSound;
    public OneShotSound YellowMagicStunSound;
    public OneShotSound greenMagicSound;
    public OneShotSound greenTreeAttackSound;
    public OneShotSound yellowTowerGenSound;
    public OneShotSound blueBoxBoomSound;
    public OneShotSound redCanonFireSound;
    public OneShotSound nexusDestroySound;

    void Start()
    {
        LoadSoundSetting();
    }

    void LoadSoundSetting()
    {
        // Re-stores the loaded values, since each setter also writes its preference.
        BgmOnSet(bgmOnOffSaver.GetValue());
        EffectOnSet(effectOnOffSaver.GetValue());
    }

    /// <summary>
    /// Updates the flag, the stored preference and the mute state together, so they stay in step.
    /// </summary>
    public void BgmOnSet(bool isOn)
    {
        isBgmOn = isOn;
        bgmOnOffSaver.SetValue(isOn);
        if (isOn)
        {
            BGMAudioSource.mute = false;
        }
        else
        {
            BGMAudioSource.mute = true;
        }
    }

    public void EffectOnSet(bool isOn)
    {
        isEffectOn = isOn;
        effectOnOffSaver.SetValue(isOn);
        if (isOn)
        {
            EffectAudioSource.mute = false;
        }
        else
        {
            EffectAudioSource.mute = true;
        }
    }
}
