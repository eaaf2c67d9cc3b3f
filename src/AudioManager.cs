/*
 * Keeps one AudioManager alive across scene loads. The static accessor finds it on first use, and
 * Awake makes sure only one instance exists.
 */
using UnityEngine;


public class AudioManager : MonoBehaviour
{
    public static AudioManager _instance;

    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (AudioManager)FindObjectOfType(typeof(AudioManager));

                if (_instance == null)
                {
                    Debug.Log("There's no active AudioManager Class Object");
                }
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A later copy destroys its own GameObject at once, so the first instance stays the only
        // one.
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
