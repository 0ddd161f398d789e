/*
 * ShowNotification writes the message into the single panel's Text, activates it and schedules
 * Hide after the given seconds, so GameObject.Find sees the panel only meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UINotificationParameters { TopSmall }

public class UINotification : MonoBehaviour {

	private static UINotification inst;

	private void Awake()
	{
		inst = this;
	}

	public static void ShowNotification(string title, string message, float seconds, bool important, string icon, UINotificationParameters parameters)
	{
		inst.GetComponent<Text>().text = message;
		inst.gameObject.SetActive(true);
		inst.Invoke("Hide", seconds);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
}
