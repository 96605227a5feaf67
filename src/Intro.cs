/*
 * Plays a sequence of text assets in the chat window, moving to the next whenever the window is
 * hidden, and loads _nextLevel after the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    public TextAsset[] _textAssets;
    public ChatWindow _chatWindow;
    public string _nextLevel;

    private int id;

    protected void Start()
    {
        _chatWindow.Show(_textAssets[id]);
    }

    protected void Update()
    {
        if (!_chatWindow.IsVisible)
        {
            id++;
            if (id >= _textAssets.Length)
            {
                SceneManager.LoadScene(_nextLevel);
                // Disabling the component stops Update, so the scene load is requested only once.
                enabled = false;
            }
            else
            {
                _chatWindow.Show(_textAssets[id]);
            }
        }
    }
}
