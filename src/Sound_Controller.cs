/*
 * Keeps the attached AudioSource's mute flag matching the integer PlayerPrefs key "_Mute", where 1
 * mutes and 0 plays sound. Awake stores 0 when the key is missing, and Update rereads the key
 * every frame, so a change written elsewhere takes effect on the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Sound_Controller : MonoBehaviour
{

    #region Private Variables
    AudioSource _audioSource;
    bool _isMute;
    #endregion

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();

        if (PlayerPrefs.HasKey("_Mute"))
        {
            int _getMute = PlayerPrefs.GetInt("_Mute");

            // Any value other than 0 or 1 leaves _isMute unchanged, which is false on a fresh
            // object.
            if (_getMute == 0)
                _isMute = false;
            if (_getMute == 1)
                _isMute = true;
        }
        else
        {
            _isMute = false;
            PlayerPrefs.SetInt("_Mute", 0);
        }

        if (_isMute)
            _audioSource.mute = true;
        else
            _audioSource.mute = false;
    }

    void Update()
    {
        int _getMute = PlayerPrefs.GetInt("_Mute");
        if (_getMute == 0)
            _isMute = false;
        if (_getMute == 1)
            _isMute = true;

        if (_isMute)
            _audioSource.mute = true;
        else
            _audioSource.mute = false;
    }

}
