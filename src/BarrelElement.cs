using UnityEngine;

/// <summary>
/// Its object's name is the number that is scored.
/// </summary>
public class BarrelElement : MonoBehaviour {

}
