/*
 * A shared lookup over a weapon list set in the inspector. The header asks for the list to be
 * sorted by damage, so the next entry counts as the better weapon.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager Instance { get; private set; }

    [Header("NOTE: SORT BY DAMAGE")]
    [SerializeField] private WeaponData[] _weapons;

    public WeaponData GetBetterWeapon(WeaponData data)
    {
        // Example with three weapons: the first gives the second, the last gives itself, and an
        // unlisted weapon gives the first.
        int index = -1;
        for (int i = 0; i < _weapons.Length; i++)
        {
            if (_weapons[i] == data)
            {
                index = i + 1;
                break;
            }
        }
        if (index < 0) index = 0;
        if (index >= _weapons.Length) index = _weapons.Length - 1;

        return _weapons[index];
    }

    public WeaponData GetWeapon(WeaponType type)
    {
        foreach (WeaponData weapon in _weapons)
        {
            if (weapon.WeaponType == type)
                return weapon;
        }
        // An unmatched type logs an error and returns null. With duplicate types, the first one
        // listed wins.
        Debug.LogError("WeaponManager could not find type " + type.ToString());
        return null;
    }

    protected void Awake()
    {
        Instance = this;   
    }
}
