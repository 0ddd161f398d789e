/*
 * Makes an AI companion follow the character held by CharParameters.inst and fight alongside it.
 * Damage events from NPCEventMaster set _attackTarget, and each physics step either keeps the AI
 * on that target or follows the character when there is none.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class Ally : MonoBehaviour {

	[SerializeField]
	private bool _isHelpingAttack;

	private Transform _ally;

	private AICharacter _ai;

	private ThirdPersonCharacter _tpc;

	private Transform _attackTarget;

	private void Awake()
	{
		_ai = GetComponent<AICharacter>();
		_tpc = GetComponent<ThirdPersonCharacter>();
	}

	private void Start()
	{
		_ally = CharParameters.inst.transform;
	}

	void FixedUpdate()
	{
		if (_attackTarget != null)
		{
			// Attack is reissued only when the AI has switched to another target, so the same
			// order is not sent every step.
			if (_ai.AttackTarget != _attackTarget)
				_ai.Attack(_attackTarget);
		}
		if (_attackTarget == null)
		{
			_ai.Follow(_ally);
		}
	}

	private void OnEnable()
	{
		if (NPCEventMaster.Instance != null)
		{
			NPCEventMaster.Instance.OnNPCDamaged += HelpToCharacter;
		}
	}

	private void OnDisable()
	{
		if (NPCEventMaster.Instance != null)
		{
			NPCEventMaster.Instance.OnNPCDamaged -= HelpToCharacter;
		}
	}

	/// <summary>
	/// Two separate checks run. When the followed character is hit, its attacker becomes the
	/// target. When the followed character hits someone, the victim becomes the target. Hits where
	/// the other party is this companion itself are skipped.
	/// </summary>
	private void HelpToCharacter(CharLife victum, GameObject damager)
	{
		if (_isHelpingAttack)
		{
			if (victum.Equals(_ally.GetComponent<CharLife>()))
			{
				CharLife damagerAlly = damager.GetComponentInParent<CharLife>();
				if (damagerAlly != null && !damagerAlly.Equals(GetComponent<CharLife>()))
				{
					_ai.Attack(damagerAlly.transform);
					_attackTarget = damagerAlly.transform;
				}
			}
			CharLife damagerLife = damager.GetComponentInParent<CharLife>();
			if (damagerLife != null && damagerLife
				.Equals(_ally.GetComponent<CharLife>()) && victum != null && !victum.Equals(GetComponent<CharLife>()))
			{
				_ai.Attack(victum.transform);
				_attackTarget = victum.transform;
			}
		}
	}
}
