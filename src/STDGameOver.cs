/*
 * A popup is activated for a clear or a game over. It sets its child Text and plays an animation
 * clip; OverReset hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class STDGameOver : MonoBehaviour
{
    Text _displayText;
    Animation _animation;
    private void Awake()
    {
        _displayText = GetComponentInChildren<Text>();
        _animation = GetComponent<Animation>();
    }

    public void GameClear()
    {
        gameObject.SetActive(true);
        _displayText.text = "Game Clear";
        _animation.Play("Game Clear Popup");
        // The idle clip starts only after the popup clip ends.
        _animation.PlayQueued("Game Clear Idle");
    }

    public void GameOver()
    {
        gameObject.SetActive(true);
        _displayText.text = "Game Over";
        _animation.Play("Game Over");
    }

    public void OverReset()
    {
        gameObject.SetActive(false);
    }
}
