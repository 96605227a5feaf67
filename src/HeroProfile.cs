/*
 * Per-hero HUD card. Initialize binds a Hero, pointer events are forwarded to HeroInterface, and
 * Update redraws the alive/offline containers, health bar, tool slots and weapon name from the
 * hero every frame. HeroInterface changes the outline and highlight by calling back through Hover,
 * Unhover, Select and Unselect. Until Initialize runs, or while the hero has no Tools, Update does
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroProfile : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Image _selectedImage;
    public Color _selectedColor;
    public Image _outlineImage;
    public Text _name;
    public Text _action;
    public Text _id;
    public Text _weapon;
    public RectTransform _hitpointsBar;
    public Gradient _hitpointGradient;

    [Header("SLOTS")]
    public Image _hammer;
    public Image _screwdriver;
    public Image _wrench;
    public Image _chisel;
    public Image _shovel;
    public Image _pickaxe;

    [Header("SPRITES")]

    public Sprite _emptyToolSprite;
    public Sprite _hammerSprite;
    public Sprite _screwdriverSprite;
    public Sprite _wrenchSprite;
    public Sprite _chiselSprite;
    public Sprite _shovelSprite;
    public Sprite _pickaxeSprite;

    [Header("CONTAINERS")]
    public GameObject _onlineContainer;
    public GameObject _offlineContainer;

    /// <summary>
    /// Same color as _selectedColor but with alpha 0, so Unselect makes the selection image
    /// transparent instead of changing its hue.
    /// </summary>
    private Color _unselectedColor;
    private Hero _hero;
    private Image _healthbarImage;
    private Vector2 _baseHealthbarSize;

    public Hero Hero
    {
        get
        {
            return _hero;
        }
    }

    public bool IsSelected
    {
        get
        {
            return _hero.IsSelected;
        }
    }

    public void Initialize(Hero hero)
    {
        _hero = hero;
        _name.text = _hero.Name;
        // Ids are shown one-based, so Id 0 appears as 1.
        _id.text = (_hero.Id + 1).ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        HeroInterface.Instance.HandleMouseClick(_hero);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HeroInterface.Instance.HandleHover(_hero);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HeroInterface.Instance.HandleUnhover(_hero);
    }

    /// <summary>
    /// Showing the outline is the only hover feedback; Unhover hides it again.
    /// </summary>
    public void Hover()
    {
        _outlineImage.gameObject.SetActive(true);
    }

    public void Select()
    {
        _selectedImage.color = _selectedColor;
    }

    public void SetActionDescription(string text)
    {
        _action.text = text;
    }

    public void Unhover()
    {
        _outlineImage.gameObject.SetActive(false);
    }

    public void Unselect()
    {
        _selectedImage.color = _unselectedColor;
    }

    protected void Awake()
    {
        // Derive the transparent unselected color and apply it, so every card starts unselected.
        _unselectedColor = _selectedColor;
        _unselectedColor.a = 0;
        _selectedImage.color = _unselectedColor;

        _outlineImage.gameObject.SetActive(false);

        // The full-health width is read from the layout once, and Update scales from it.
        _baseHealthbarSize = _hitpointsBar.sizeDelta;
        _healthbarImage = _hitpointsBar.GetComponent<Image>();

        _offlineContainer.SetActive(false);
    }

    protected void Update()
    {
        if(_hero == null || _hero.Tools == null)
        {
            return;
        }

        // Exactly one of the two containers is active, chosen by whether the hero is alive.
        _offlineContainer.SetActive(!_hero.IsAlive);
        _onlineContainer.SetActive(_hero.IsAlive);

        // Healthbar
        var healthbarSize = _baseHealthbarSize.x * _hero.HealthNormalized;
        // Width is the base width times HealthNormalized (e.g. 200 * 0.25 = 50) at the original
        // height. The color comes from the gradient at the same fraction.
        _hitpointsBar.sizeDelta = new Vector2(healthbarSize, _baseHealthbarSize.y);
        _healthbarImage.color = _hitpointGradient.Evaluate(_hero.HealthNormalized);

        // Each slot shows its tool sprite when the hero carries that tool type and the empty
        // sprite otherwise, rechecked every frame.
        if (_hero.Tools.HasTool(ToolType.Chisel))
        {
            _chisel.sprite = _chiselSprite;
        }
        else
        {
            _chisel.sprite = _emptyToolSprite;
        }

        if (_hero.Tools.HasTool(ToolType.Hammer))
        {
            _hammer.sprite = _hammerSprite;
        }
        else
        {
            _hammer.sprite = _emptyToolSprite;
        }

        if (_hero.Tools.HasTool(ToolType.Pickaxe))
        {
            _pickaxe.sprite = _pickaxeSprite;
        }
        else
        {
            _pickaxe.sprite = _emptyToolSprite;
        }

        if (_hero.Tools.HasTool(ToolType.Screwdriver))
        {
            _screwdriver.sprite = _screwdriverSprite;
        }
        else
        {
            _screwdriver.sprite = _emptyToolSprite;
        }

        if (_hero.Tools.HasTool(ToolType.Shovel))
        {
            _shovel.sprite = _shovelSprite;
        }
        else
        {
            _shovel.sprite = _emptyToolSprite;
        }

        if (_hero.Tools.HasTool(ToolType.Wrench))
        {
            _wrench.sprite = _wrenchSprite;
        }
        else
        {
            _wrench.sprite = _emptyToolSprite;
        }

        // With no weapon assigned, the label reads None.
        if(_hero.Weapon)
        {
            _weapon.text = _hero.Weapon.Name;
        }
        else
        {
            _weapon.text = "None";
        }
    }
}
