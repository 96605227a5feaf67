/*
 * Defines a weapon as an asset created from the Unity asset menu. Its values are set in the
 * inspector and exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Hunted Rogues/Weapon Data", fileName = "NewWeaponData")]
public class WeaponData : ScriptableObject
{
    [SerializeField] private WeaponType _weaponType;
    [SerializeField] private string _name;
    [SerializeField] private bool _isMelee;
    /// <summary>
    /// New assets start with a range of 2.
    /// </summary>
    [SerializeField] private float _range = 2;
    [SerializeField] private float _damage;
    [SerializeField] private float _kickDistance;
    [SerializeField] private Sprite _bigIcon;

    public WeaponType WeaponType { get { return _weaponType; } }
    public string Name { get { return _name; } }
    public bool IsMelee { get { return _isMelee; } }
    public float Range { get { return _range; } }
    public float Damage { get { return _damage; } }
    public float KickDistance { get { return _kickDistance; } }
    public Sprite BigIcon { get { return _bigIcon; } }
    /// <summary>
    /// The description is built from damage and range. For example, damage 5 and range 2 give
    /// "Damage: 5     Range: 2", with five spaces between the two parts.
    /// </summary>
    public string Description { get { return string.Format("Damage: {0}     Range: {1}", _damage, _range); } }
}
