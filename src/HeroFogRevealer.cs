/*
 * Reveals fog around heroes, checking one hero per frame in round-robin order and revealing every
 * World-layer tile collider within the sight radius.
 */
using UnityEngine;

public class HeroFogRevealer : MonoBehaviour
{
	public float _sightRadius = 6f;
	private int _index;
	private Collider[] _colliders;
	private LayerMask _layerMask;
	
	protected void Awake()
	{
		_layerMask = 1 << LayerMask.NameToLayer( "World" );
		// OverlapSphereNonAlloc fills at most these 16 slots, so tiles beyond that count are not
		// revealed on that pass.
		_colliders = new Collider[16];
	}
	
	private void Update()
	{
		if( !HeroManager.Instance.HasHeroes )
			return;
		
		if( _index >= HeroManager.Instance.Heroes.Length )
			_index = 0;
		
		var hero = HeroManager.Instance.Heroes[_index];
		_index++;
		
		if( !hero.IsAlive || !hero.IsOnMap )
			return;
		
		var colliderCount = Physics.OverlapSphereNonAlloc( hero.transform.position, _sightRadius, _colliders, _layerMask, QueryTriggerInteraction.Ignore );
		for( int i = 0; i < colliderCount; ++i )
		{
			_colliders[i].GetComponent<Tile>().Reveal( false );
		}
	}
}
