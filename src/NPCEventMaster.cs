/*
 * CharLife calls NPCDamaged on every hit, which forwards the victim and damager to OnNPCDamaged
 * subscribers, if any.
 */
using System;
using UnityEngine;

public class NPCEventMaster : MonoBehaviour {

	public static NPCEventMaster Instance;

	public event Action<CharLife, GameObject> OnNPCDamaged; // victim, damager

	private void Awake()
	{
		Instance = this;
	}

	public void NPCDamaged(CharLife victim, GameObject damager)
	{
		if (OnNPCDamaged != null)
		{
			OnNPCDamaged(victim, damager);
		}
	}
}
