/*
 * Each button is one hero's row in the tool and weapon dialogs. It resolves its hero from HeroId
 * on first use, shows whether that hero already holds the offered item, and gives the item on
 * click. A click gives the remembered tool if a tool dialog has been set, otherwise the remembered
 * weapon.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.UI;

public class ToolDialogButton : MonoBehaviour
{
    public int HeroId;
    public Text Name;
    public Text GiveTo;
    public Text HasIt;
    public Button Button;

    private Hero _hero;
    private ToolDialog _toolDialog;
    private ToolType _toolType;
    private WeaponData _weaponData;
    private WeaponDialog _weaponDialog;

    public void ClickGiveToHero()
    {
        SimpleSounds.Instance.Play("sfx_click", 0.3f);

        if (_toolDialog)
        {
            // Adds the remembered tool type to the hero, then closes the dialog, which also
            // unpauses.
            _hero.Tools.AddTool(_toolType);
            _toolDialog.Close();
        }
        else if (_weaponDialog)
        {
            _hero.SetWeapon(_weaponData);
            _weaponDialog.Close();
        }
    }

    public void HandleToolDialogOpen(ToolDialog toolDialog, ToolData data)
    {
        _toolDialog = toolDialog;
        _toolType = data.ToolType;

        // The first use looks up the hero and writes its name; later calls reuse the cached hero.
        if (_hero == null)
        {
            _hero = HeroManager.Instance.GetHero(HeroId);
            Name.text = _hero.Name;
        }
        SetHasIt(_hero.Tools.HasTool(data.ToolType));
    }

    public void HandleWeaponDialogOpen(WeaponDialog weaponDialog, WeaponData data)
    {
        _weaponDialog = weaponDialog;
        _weaponData = data;

        if (_hero == null)
        {
            _hero = HeroManager.Instance.GetHero(HeroId);
            Name.text = _hero.Name;
        }
        // Weapons are compared by asset reference, so the hero has it only when holding this exact
        // WeaponData.
        SetHasIt(_hero.Weapon == data);
    }

    /// <summary>
    /// Holding the item shows the "has it" label and disables the button. Lacking it shows the
    /// "give to" label and keeps the button clickable.
    /// </summary>
    private void SetHasIt(bool hasIt)
    {
        HasIt.gameObject.SetActive(hasIt);
        Button.interactable = !hasIt;
        GiveTo.gameObject.SetActive(!hasIt);
    }

    public bool DoesHeroHaveTool(ToolType type)
    {
        if (_hero == null)
        {
            _hero = HeroManager.Instance.GetHero(HeroId);
            Name.text = _hero.Name;
        }
        return _hero.Tools.HasTool(type);
    }

    public bool DoesHeroHaveWeapon(WeaponData data)
    {
        if (_hero == null)
        {
            _hero = HeroManager.Instance.GetHero(HeroId);
            Name.text = _hero.Name;
        }
        return _hero.Weapon == data;
    }
}
