/*
 * Each FixedUpdate moves its object straight toward the target until it is within reach. Then,
 * only if attacking, it damages the target's CharLife at most once per interval. Follow clears the
 * attack target.
 */
using UnityEngine;

/// <summary>
/// Walks toward its target until within reach, and hits an attack target once per interval.
/// </summary>
public class AICharacter : MonoBehaviour {

	public float speed = 3f, reach = 1.5f, interval = 1f;
	public int damage = 10;

	private Transform _target;
	private float _nextHit;

	public Transform AttackTarget { get; private set; }

	public void Follow(Transform target)
	{
		_target = target;
		AttackTarget = null;
	}

	public void Attack(Transform target)
	{
		_target = target;
		AttackTarget = target;
	}

	void FixedUpdate()
	{
		if (_target == null)
		{
			return;
		}
		if (Vector3.Distance(transform.position, _target.position) > reach)
		{
			// 3 units/s × 0.02 s = 0.06 units per frame.
			transform.position = Vector3.MoveTowards(transform.position, _target.position, speed * Time.deltaTime);
		}
		else if (AttackTarget != null && Time.time >= _nextHit)
		{
			_nextHit = Time.time + interval;
			AttackTarget.GetComponent<CharLife>().Damage(damage, gameObject);
		}
	}
}
