/*
 * Shows a story one entry at a time while the app is paused. Show resets to the first entry and
 * opens the panel, and each Continue advances one entry. Running past the last entry, or choosing
 * to ignore the story, closes the panel and unpauses.
 */
using UnityEngine;
using TMPro;

public class StoryDialog : MonoBehaviour
{
    public TextMeshProUGUI _name;
    public TextMeshProUGUI _text;

    private int _index = 0;
    private StoryData _storyData;

    public bool IsOpen { get { return gameObject.activeSelf; } }

    public void ClickContinue()
    {
        _index += 1;
        // With Length 3, entries 0, 1 and 2 are shown, and the third Continue makes the index 3
        // and closes the dialog.
        if (_index >= _storyData.Length)
        {
            Close();
            return;
        }
        ShowNext();
    }

    public void ClickIgnoreStory()
    {
        Session.Instance.IgnoreStory = true;
        Close();
    }

    public void Close()
    {
        AppTime.Unpause();
        gameObject.SetActive(false);
    }

    public void Show(StoryData data)
    {
        AppTime.Pause();
        _storyData = data;
        _index = 0;
        gameObject.SetActive(true);
        ShowNext();
    }

    private void ShowNext()
    {
        StoryData.Content content = _storyData.GetContent(_index);
        _name.text = HeroManager.Instance.GetHeroName(content.HeroId);
        _text.text = content.Text;
    }
}
