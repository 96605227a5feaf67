/*
 * When a hero's collider enters this trigger, the parent melee enemy attacks that hero.
 */
using UnityEngine;

public class AgentTrigger : MonoBehaviour {

	protected void OnTriggerEnter(Collider collider)
	{
		Hero hero = collider.GetComponentInParent<Hero>();
		if(hero) {
			MeleeEnemy meleeAgent = GetComponentInParent<MeleeEnemy>();
			if(meleeAgent) {
				meleeAgent.Attack(hero);
			}
		}
	}
}
