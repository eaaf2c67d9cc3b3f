/*
 * Lets a legacy Animation pick up where it stopped when its object is disabled and enabled again.
 * Disabling records the first playing clip and its time, and enabling replays that clip from the
 * recorded time.
 */
using UnityEngine;


public class ContinueAnimation : MonoBehaviour
{
    private Animation _animation;
    string[] _clipsName;
    string _playingAnimName;

    float animPauseTime;

    private void OnEnable()
    {
        Continue();
    }
    private void OnDisable()
    {
        Pause();
    }

    private void Awake()
    {
        _animation = GetComponent<Animation>();
        _clipsName = new string[_animation.GetClipCount()];

        GetAnimaionClips();
    }

    void GetAnimaionClips()
    {
        int index = 0;

        foreach (AnimationState state in _animation)
        {
            // Clip names are stored in the order the Animation lists its states, in an array sized
            // by GetClipCount in Awake.
            _clipsName[index++] = state.clip.name;
        }
    }

    void Continue()
    {
        // A recorded time of zero means nothing was playing when the object was disabled, so
        // nothing restarts.
        if (animPauseTime != 0)
        {
            _animation[_playingAnimName].time = animPauseTime;
            _animation.Play(_playingAnimName);
        }
    }
    void Pause()
    {
        if (_animation.isPlaying)
        {
            for (int i = 0; i < _clipsName.Length; i++)
            { 
                if (_animation.IsPlaying(_clipsName[i]))
                {
                    animPauseTime = _animation[_clipsName[i]].time;
                    _playingAnimName = _clipsName[i];
                    break;
                }
            }
        }
        else animPauseTime = 0;
    }
}
