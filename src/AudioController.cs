/*
 * Owns the game's audio sources and clips and is reached through a static Instance that Awake
 * assigns, so callers depend on it having woken first. Mute state is loaded from PlayerPrefs in
 * Awake, flipped by the two toggle methods, and written back on focus change and quit. Music has
 * one source, while sound effects share a group of five sources that mute together. Toggle icons
 * show sprite 50 when audible and 51 when muted. One-shot effects play through soundsSource, while
 * looping effects are started and stopped on their own sources.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the Awake of a later AudioController replaces it.
    /// </summary>
    static AudioController _instance;

    public static AudioController Instance
    {
        get
        {
            return _instance;
        }
    }

    public tk2dSprite[] musicIcons;
    public tk2dSprite[] soundsIcons;

    [Header("Audiosources")]
    public AudioSource soundsSource;
    public AudioSource musicSource;
    public AudioSource magnetSource;
    public AudioSource lietanieSource;
    public AudioSource sirensSource;
    public AudioSource surfSource;

    [Header("Audio clips")]
    public AudioClip bgMusic;
    public AudioClip[] coinCollect;
    public AudioClip[] batteryCollect;
    public AudioClip shot;
    public AudioClip droneExplosion;
    public AudioClip achievementDone;
    public AudioClip playerHit;
    public AudioClip endSurfing;
    public AudioClip resultIn;
    public AudioClip[] jumps;
    public AudioClip[] roll;
    public AudioClip outfitChange;
    public AudioClip gadgetChange;
    public AudioClip buttonUpgrade;
    public AudioClip buyButton;
    public AudioClip busSound;
    public AudioClip jumpToSideSound;

    void Awake()
    {
        _instance = this;

        // A missing key defaults to 1, so a first launch starts unmuted; only a saved value of 0
        // or less mutes.
        if(PlayerPrefs.GetFloat("MusicVolume", 1) > 0)
        {
            musicSource.mute = false;
        }
        else
        {
            musicSource.mute = true;
        }

        // Only the state of soundsSource is stored, so the four looping sources follow it as one
        // group.
        if (PlayerPrefs.GetFloat("SoundVolume", 1) > 0)
        {
            soundsSource.mute = false;
            magnetSource.mute = false;
            lietanieSource.mute = false;
            sirensSource.mute = false;
            surfSource.mute = false;
        }
        else
        {
            soundsSource.mute = true;
            magnetSource.mute = true;
            lietanieSource.mute = true;
            sirensSource.mute = true;
            surfSource.mute = true;
        }


        // Icons are set from the resulting mute flags, so they match the loaded state before any
        // toggle.
        if (soundsSource.mute)
        {
            for (int i = 0; i < soundsIcons.Length; i++)
            {
                soundsIcons[i].SetSprite(51);
            }
        }
        else
        {
            for (int i = 0; i < soundsIcons.Length; i++)
            {
                soundsIcons[i].SetSprite(50);
            }
        }
        if (musicSource.mute)
        {
            for (int i = 0; i < musicIcons.Length; i++)
            {
                musicIcons[i].SetSprite(51);
            }
        }
        else
        {
            for (int i = 0; i < musicIcons.Length; i++)
            {
                musicIcons[i].SetSprite(50);
            }
        }
    }

    /// <summary>
    /// Writes 0 for muted and 1 for audible, the values Awake tests against zero; saving here as
    /// well as on quit also stores the choice on a focus loss.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        PlayerPrefs.SetFloat("MusicVolume", musicSource.mute ? 0 : 1);
        PlayerPrefs.SetFloat("SoundVolume", soundsSource.mute ? 0 : 1);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("MusicVolume", musicSource.mute ? 0 : 1);
        PlayerPrefs.SetFloat("SoundVolume", soundsSource.mute ? 0 : 1);
    }

    /// <summary>
    /// Flips only musicSource and its icons; the change is saved later by the focus or quit
    /// handlers.
    /// </summary>
    public void ChangeMusicSetting()
    {
        if (musicSource.mute)
        {
            musicSource.mute = false;
            for (int i = 0; i < musicIcons.Length; i++)
            {
                musicIcons[i].SetSprite(50);
            }
        }
        else
        {
            musicSource.mute = true;
            for (int i = 0; i < musicIcons.Length; i++)
            {
                musicIcons[i].SetSprite(51);
            }
        }
    }

    /// <summary>
    /// Mutes or unmutes all five effect sources together, based on the current state of
    /// soundsSource.
    /// </summary>
    public void ChangeSoundsSetting()
    {
        if (soundsSource.mute)
        {
            soundsSource.mute = false;
            magnetSource.mute = false;
            lietanieSource.mute = false;
            sirensSource.mute = false;
            surfSource.mute = false;
            for (int i = 0; i < soundsIcons.Length; i++)
            {
                soundsIcons[i].SetSprite(50);
            }
        }
        else
        {
            soundsSource.mute = true;
            magnetSource.mute = true;
            lietanieSource.mute = true;
            sirensSource.mute = true;
            surfSource.mute = true;
            for (int i = 0; i < soundsIcons.Length; i++)
            {
                soundsIcons[i].SetSprite(51);
            }
        }
    }

    public void PlayCoinCollect()
    {
        // Picks a random variant at quarter volume; Random.Range with int arguments excludes its
        // upper bound, so every index is valid for a non-empty array.
        soundsSource.PlayOneShot(coinCollect[Random.Range(0, coinCollect.Length)], 0.25f);
    }

    public void PlayPlayerJump()
    {
        soundsSource.PlayOneShot(jumps[Random.Range(0, jumps.Length)]);
    }

    public void PlayPlayerRoll()
    {
        soundsSource.PlayOneShot(roll[Random.Range(0, roll.Length)]);
    }

    public void PlayBatteryCollect(int count)
    {
        // count is used directly as an index, so it must lie from 0 to batteryCollect.Length - 1;
        // for example, 0 to 2 with three clips.
        soundsSource.PlayOneShot(batteryCollect[count]);
    }

    public void PlayShot()
    {
        soundsSource.PlayOneShot(shot);
    }

    public void PlayDroneExplosion()
    {
        soundsSource.PlayOneShot(droneExplosion);
    }

    public void PlayAchievementDone()
    {
        soundsSource.PlayOneShot(achievementDone);
    }

    public void PlayPlayerHit()
    {
        soundsSource.PlayOneShot(playerHit);
    }

    public void PlaySurfEnd()
    {
        soundsSource.PlayOneShot(endSurfing);
    }

    public void PlayUpgrade()
    {
        soundsSource.PlayOneShot(buttonUpgrade);
    }

    public void PlayBuy()
    {
        soundsSource.PlayOneShot(buyButton);
    }

    public void PlayGadgetChange()
    {
        soundsSource.PlayOneShot(gadgetChange);
    }

    public void PlayOutfit()
    {
        soundsSource.PlayOneShot(outfitChange);
    }

    public void PlayBusSound()
    {
        soundsSource.PlayOneShot(busSound);
    }

    public void PlayJumpToSide()
    {
    }

    /// <summary>
    /// Replaces whatever the music source is playing, which stops the background music, and plays
    /// the result clip once.
    /// </summary>
    public void PlayResultIn()
    {
        musicSource.clip = resultIn;
        musicSource.loop = false;
        musicSource.Play();
    }
    /// <summary>
    /// Restores the looping background track on the shared music source.
    /// </summary>
    public void PLayBgMusic()
    {
        musicSource.clip = bgMusic;
        musicSource.loop = true;
        musicSource.Play();
    }

    /// <summary>
    /// The looping effect sources keep their assigned clips; Play restarts from the beginning and
    /// Stop silences them, while their mute follows the sounds toggle.
    /// </summary>
    public void MagnetSound(bool isOn)
    {
        if (isOn)
        {
            magnetSource.Play();
        }
        else
        {
            magnetSource.Stop();
        }
    }

    public void SirensSound(bool isOn)
    {
        if (isOn)
        {
            sirensSource.Play();
        }
        else
        {
            sirensSource.Stop();
        }
    }

    public void LietanieSound(bool isOn)
    {
        if (isOn)
        {
            lietanieSource.Play();
        }
        else
        {
            lietanieSource.Stop();
        }
    }

    public void SurfSound(bool isOn)
    {
        if (isOn)
        {
            surfSource.Play();
        }
        else
        {
            surfSource.Stop();
        }
    }
}
