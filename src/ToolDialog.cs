/*
 * Offers a tool to the heroes. Open skips the dialog when every hero button already has the tool.
 * Otherwise it fills the panel, pauses the app, shows the panel and lets each button refresh
 * itself. Close hides the panel and unpauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolDialog : MonoBehaviour
{
    public static ToolDialog Instance { get; private set; }

    public ToolDialogButton[] _buttons;
    public Text _name;
    public Text _description;
    public Image _image;

    public void Close()
    {
        gameObject.SetActive(false);
        AppTime.Unpause();
    }

    public void Open(ToolData data)
    {
        bool doesHeroHaveAllTools = true;
        // The loop stops at the first hero lacking the tool. An empty button array counts as every
        // hero having it, so the dialog closes.
        foreach (ToolDialogButton button in _buttons)
        {
            if (!button.DoesHeroHaveTool(data.ToolType))
            {
                doesHeroHaveAllTools = false;
                break;
            }
        }
        if (doesHeroHaveAllTools)
        {
            Close();
            return;
        }

        // The title is the uppercased name plus ".EXE", e.g. "Hammer" becomes "HAMMER.EXE".
        _name.text = data.Name.ToUpper() + ".EXE";
        _description.text = data.Description;
        _image.sprite = data.BigIcon;
        AppTime.Pause();
        gameObject.SetActive(true);

        // Buttons are told after the panel is active, so each one records this dialog and the tool
        // type it will give.
        foreach (ToolDialogButton button in _buttons)
        {
            button.HandleToolDialogOpen(this, data);
        }
    }

    protected void Awake()
    {
        // Registers this as the shared Instance and hides the panel, so the dialog starts closed.
        Instance = this;
        gameObject.SetActive(false);
    }
}
