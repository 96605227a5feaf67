/*
 * Gives an enemy health for heroes to reduce. At zero it plays death effects and destroys its
 * GameObject; otherwise a MeleeEnemy on the same object attacks the hero back.
 */
using UnityEngine;
using Bralerix;

public class HeroTarget : MonoBehaviour
{
    public float _startingHealth = 4f;

    public GameObject _deathFxPrefab;

    private float _health;

    public void TakeDamage(Hero hero, float amount)
    {
        // Health stays between 0 and the starting value; for example, 4 minus 1.5 leaves 2.5.
        _health = Mathf.Clamp(_health - amount, 0f, _startingHealth);

        SimpleSounds.Instance.Play("sfx_hit", 1f);

        if (_health <= 0f)
        {
            SimpleSounds.Instance.Play("sfx_enemy_die", 1f);

            if (_deathFxPrefab != null)
            {
                Instantiate<GameObject>(_deathFxPrefab, transform.position, _deathFxPrefab.transform.rotation);
            }

            Destroy(gameObject);
        }
        else
        {
            MeleeEnemy meleeEnemy = GetComponent<MeleeEnemy>();
            if (meleeEnemy)
            {
                meleeEnemy.Attack(hero);
            }
        }
    }

    protected void Awake()
    {
        _health = _startingHealth;
    }
}
