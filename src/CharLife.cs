/*
 * Reports each hit to NPCEventMaster before destroying the object at health zero or below.
 */
using UnityEngine;

public class CharLife : MonoBehaviour {

	public int health = 100;

	public void Damage(int damage, GameObject damager)
	{
		health -= damage;
		NPCEventMaster.Instance.NPCDamaged(this, damager);
		if (health <= 0)
		{
			Destroy(gameObject);
		}
	}
}
