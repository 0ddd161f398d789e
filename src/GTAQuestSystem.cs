/*
 * CompleteQuest first reports the result; only on success does it then advance CurrentQuestID,
 * e.g. 8 to 9, and announce the next quest.
 */
using System;
using UnityEngine;

public class GTAQuestSystem : MonoBehaviour {

	public static GTAQuestSystem inst;

	public static event Action<bool> OnQuestCompleted; // success

	public static event Action OnQuestStarted;

	public int CurrentQuestID;

	private void Awake()
	{
		inst = this;
	}

	public void CompleteQuest(bool success)
	{
		if (OnQuestCompleted != null)
		{
			OnQuestCompleted(success);
		}
		if (success)
		{
			CurrentQuestID++;
			if (OnQuestStarted != null)
			{
				OnQuestStarted();
			}
		}
	}
}
