/*
 * Keeps a companion inactive during quest 8 and brings it back when quest 9 completes
 * successfully. If the current quest is 8, Start turns off every other script on the object and
 * lets ThirdPersonCharacter run briefly. After that, physics and the collider are frozen. A
 * successful completion with quest 9 current re-enables all scripts and restores physics.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AllyScenario : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GTAQuestSystem.OnQuestCompleted += GTAQuestSystem_OnQuestCompleted;
        GTAQuestSystem.OnQuestStarted += GTAQuestSystem_OnQuestStarted;

        if (GTAQuestSystem.inst.CurrentQuestID == 8) {
            MonoBehaviour[] scripts = GetComponents<MonoBehaviour>();
            foreach (var script in scripts)
            {
                if(script != this)
                script.enabled = false;
            }

            // ThirdPersonCharacter is on for one second, and then DisableTPC switches it off.
            GetComponent<ThirdPersonCharacter>().enabled = true;
            Invoke("DisableTPC", 1);
        }
    }

    /// <summary>
    /// Makes the body static: no collisions, no gravity, and kinematic so physics forces no longer
    /// move it.
    /// </summary>
    private void DisableTPC() {
        GetComponent<ThirdPersonCharacter>().enabled = false;
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().useGravity = false;
    }

    private void OnDestroy()
    {
        // The quest events are static, so without unsubscribing they would keep invoking handlers
        // on this destroyed component.
        GTAQuestSystem.OnQuestCompleted -= GTAQuestSystem_OnQuestCompleted;
        GTAQuestSystem.OnQuestStarted -= GTAQuestSystem_OnQuestStarted;
    }

    private void GTAQuestSystem_OnQuestStarted()
    {
    }

    private void GTAQuestSystem_OnQuestCompleted(bool success)
    {
        if (success && GTAQuestSystem.inst.CurrentQuestID == 9)
        {
            MonoBehaviour[] scripts = GetComponents<MonoBehaviour>();
            foreach (var script in scripts)
            {
                script.enabled = true;
            }
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;
        }
    }
}
