/*
 * Typewriter-style text box. Show resets state and enables the component, Update reveals one more
 * character every _timePerChar seconds, and Hide deactivates the window. Once the text is complete
 * the continue button appears, and Return or ClickContinue closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWindow : MonoBehaviour
{
    public static ChatWindow Instance { get; private set; }

    public float _timePerChar = 0.05f;
    public Text _screenText;
    public Button _button;

    private bool _finished;
    private string _text;
    private int _charId;
    private float _timestamp;

    public bool IsVisible
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public void ClickContinue()
    {
        Hide();
    }

    public void Hide()
    {
        enabled = false;
        gameObject.SetActive(false);
    }

    public void Show(TextAsset text)
    {
        // Reset so Update starts from an empty string, and keep the button hidden until the whole
        // text is out.
        _finished = false;

        _screenText.text = string.Empty;
        _charId = 0;
        _text = text.text;
        _timestamp = Time.time;

        _button.gameObject.SetActive(false);

        gameObject.SetActive(true);
        enabled = true;
    }

    protected void Awake()
    {
        Instance = this;
        Hide();
    }

    protected void Update()
    {
        // keyboard shortcut to continue to next screen
        if(_finished && Input.GetKeyDown(KeyCode.Return))
        {
            Hide();
            enabled = false;
            return;
        }

        // skip to the end of animation
        if(HeroInput.Confirm)
        {
            // Jumps to one before the end so the next tick increments to the full length and
            // finishes; e.g. a 40-character text goes to 39, then 40.
            _charId = _text.Length - 1;
        }

        // animate the text
        if(Time.time >= _timestamp + _timePerChar)
        {
            _charId++;
            _timestamp = Time.time;

            // The clamp keeps Substring within the text's bounds.
            if(_charId >= _text.Length)
            {
                _charId = _text.Length;
                _button.gameObject.SetActive(true);
                _finished = true;
            }

            _screenText.text = _text.Substring(0, _charId);
        }
    }
}
