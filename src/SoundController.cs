/*
 * Plays the game's music and sound effects through one AudioSource on a single object that
 * persists across scenes. Music methods assign a clip to the source and play it, which replaces
 * whatever was looping; effect methods use PlayOneShot, which layers a clip over the current one.
 * Music starts only when Constants.isMusicOn() is true and effects only when Constants.isSoundOn()
 * is true. The stop methods ignore both flags, except StopIntroMusic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Behaviour for sound
/// </summary>
public class SoundController : MonoBehaviour
{

    #region FIELD NAMES

    /// <summary>
    /// Singleton
    /// </summary>
    public static SoundController instance;
    private static bool isCreated = false;
    AudioSource audioSource;

    /// <summary>
    /// Manager global sound values
    /// </summary>
    public AudioClip buttonClickClip, alertSound, pencilCheckSound, mainMenuBg, IntroBg,

    inGameBgMusic, gameOverClip, consumeStoreProduct, SliencerBarSound, checkPointSound,
    healthPickUpSound, heyHelpMeSound, thanksSoliderSound, punchSound, sniperShootSound;

    /// <summary>
    /// List that holds sound clip of game complete titles
    /// </summary>
    public AudioClip[] gameCompleteSounds;

    public AudioClip[] policeManSounds;

    #endregion

    #region MONOBEHAVIOR

    /// <summary>
    /// Set an instance to this script
    /// </summary>
    void Awake()
    {

        // The first instance to wake becomes the shared instance; a later copy never replaces it.
        if (instance == null)
        {
            instance = this;
        }
        // The static flag keeps only the first copy across scene loads; any copy created
        // afterwards destroys its own GameObject.
        if (!isCreated)
        {
            isCreated = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();

        // This starting volume lasts until PlayAlertSound lowers it.
        audioSource.volume = 0.9f;

    }

    #endregion

    /// <summary>
    /// This checks the music setting rather than the sound setting, although it plays as a
    /// one-shot.
    /// </summary>
    public void GameOverSound()
    {


        if (Constants.isMusicOn())
        {
            audioSource.PlayOneShot(gameOverClip);

        }
    }

    public void PlayMainMenuMusic()
    {

        if (Constants.isMusicOn())
        {
            audioSource.clip = mainMenuBg;
            // Play restarts the source with the new clip, so calling this while menu music runs
            // starts it from the beginning.
            audioSource.Play();
        }

    }

    public void PlayLevelClickMusic()
    {
        if (Constants.isMusicOn())
        {
            audioSource.PlayOneShot(pencilCheckSound, 1f);



        }

    }

    public void StopMusic()
    {
        audioSource.Stop();

    }

    public void PlayIntroMusic()
    {

        if (Constants.isMusicOn())
        {
            audioSource.clip = IntroBg;
            audioSource.Play();
        }

    }
    public void PlayInGameMusic()
    {
        if (Constants.isMusicOn())
        {
            audioSource.clip = inGameBgMusic;
            audioSource.Play();
        }

    }

    public void StopIntroMusic()
    {
        // The clip becomes the menu music even when music is off; playback stops only when music
        // is on.
        audioSource.clip = mainMenuBg;

        if (Constants.isMusicOn())

        {
            audioSource.Stop();
        }
    }

    public void StopMusics()
    {
        audioSource.Stop();
    }

    #region BUTTON CLICK

    public void PlayButtonClick()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(buttonClickClip);
        }


    }

    #endregion

    #region GAME COMPLETE SOUND

    public void PlayGameCompleteSound()
    {

        if (Constants.isSoundOn())
        {
            // The int overload of Random.Range excludes its maximum, so with 3 clips the index is
            // 0, 1 or 2. An empty array makes the next line's index fail.
            int randomIndex = UnityEngine.Random.Range(0, gameCompleteSounds.Length);
            audioSource.PlayOneShot(gameCompleteSounds[randomIndex]);

        }

    }

    public void PlayPolicaManSound()
    {
        if (Constants.isSoundOn())
        {
            int randomIndex = UnityEngine.Random.Range(0, policeManSounds.Length);
            audioSource.PlayOneShot(policeManSounds[randomIndex]);
        }

    }

    #endregion

    #region ALERT SOUND

    public void PlayAlertSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(alertSound);
            // The volume is changed after the clip starts and stays at 0.8 for all later music and
            // effects on this source.
            audioSource.volume = 0.8f;
        }

    }

    public void PlayHealthPickUPSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(healthPickUpSound);
        }


    }

    public void PlaySliencerSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(SliencerBarSound);
        }


    }

    public void PlayCheckPointSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(checkPointSound);
        }


    }

    public void PlayThanksSoliderSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(thanksSoliderSound);
        }



    }

    public void PlaySniperShootSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(sniperShootSound);
        }


    }

    public void PlayPunchSound()
    {
        if (Constants.isSoundOn())
        {
            audioSource.PlayOneShot(punchSound);
        }



    }



    #endregion

}
