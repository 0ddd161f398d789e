/*
 * Awake publishes the newest instance as inst; Example adds one to Player.
 */
using UnityEngine;

public class CharParameters : MonoBehaviour {

	public static CharParameters inst;

	private void Awake()
	{
		inst = this;
	}
}
