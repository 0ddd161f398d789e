/*
 * Show fills the single window's Text, keeps the callback and activates the window; Yes hides it
 * before running the callback, and No only hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour {

	private static DialogWindow inst;

	private Action _onYes;

	private void Awake()
	{
		inst = this;
	}

	public static void Show(string question, Action onYes)
	{
		inst.GetComponent<Text>().text = question;
		inst._onYes = onYes;
		inst.gameObject.SetActive(true);
	}

	public void Yes()
	{
		gameObject.SetActive(false);
		_onYes();
	}

	public void No()
	{
		gameObject.SetActive(false);
	}
}
