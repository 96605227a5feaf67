/*
 * Offers a weapon to the heroes, just as the tool dialog offers tools. It is skipped when every
 * hero already holds this weapon. Otherwise it fills the panel, pauses the app, shows the panel
 * and lets each hero button refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponDialog : MonoBehaviour
{
    public static WeaponDialog Instance { get; private set; }

    public ToolDialogButton[] _buttons;
    public Text _name;
    public Text _description;
    public Image _image;

    public void Close()
    {
        gameObject.SetActive(false);
        AppTime.Unpause();
    }

    public void Open(WeaponData data)
    {
        bool doesHeroHaveAllWeapons = true;
        // Ownership means holding this exact WeaponData. One hero without it is enough to open the
        // dialog.
        foreach (ToolDialogButton button in _buttons)
        {
            if (!button.DoesHeroHaveWeapon(data))
            {
                doesHeroHaveAllWeapons = false;
                break;
            }
        }
        if (doesHeroHaveAllWeapons)
        {
            Close();
            return;
        }

        _name.text = data.Name.ToUpper() + ".EXE";
        _description.text = data.Description;
        // Without a BigIcon, the image keeps whatever sprite it last showed.
        if (data.BigIcon)
        {
            _image.sprite = data.BigIcon;
        }
        AppTime.Pause();
        gameObject.SetActive(true);

        foreach (ToolDialogButton button in _buttons)
        {
            button.HandleWeaponDialogOpen(this, data);
        }
    }

    protected void Awake()
    {
        // Registers the shared Instance and hides the panel until Open is called.
        Instance = this;
        gameObject.SetActive(false);
    }
}
