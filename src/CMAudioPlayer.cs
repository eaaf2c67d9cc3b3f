/*
 * Plays one of five preset clips through the AudioSource that RequireComponent guarantees. Each
 * request swaps that source's clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CMAudioPlayer : MonoBehaviour
{
    AudioSource audioPlayer;
    public enum Audio
    {
        FLIP,
        ANSWER,
        WRONG,
        CLEAR,
        START
    }
    public AudioClip _flipSound;
    public AudioClip _answerSound;
    public AudioClip _wrongSound;
    public AudioClip _clearSound;
    public AudioClip _startSound;

    // Start is called before the first frame update
    void Start()
    {
        // The AudioSource is cached here, so PlaySound depends on Start having already run.
        audioPlayer = GetComponent<AudioSource>();
    }

    public void PlaySound(Audio audio)
    {
        switch (audio)
        {
            case Audio.FLIP:
                audioPlayer.clip = _flipSound;
                break;
            case Audio.ANSWER:
                audioPlayer.clip = _answerSound;
                break;
            case Audio.WRONG:
                audioPlayer.clip = _wrongSound;
                break;
            case Audio.CLEAR:
                audioPlayer.clip = _clearSound;
                break;
            case Audio.START:
                audioPlayer.clip = _startSound;
                break;
        }
        // Calling Stop before Play restarts the chosen clip from the beginning, even if the same
        // sound is still playing. Rapid calls therefore cut off the earlier sound.
        audioPlayer.Stop();
        audioPlayer.Play();
    }

}
