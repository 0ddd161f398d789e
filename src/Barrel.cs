using UnityEngine;

/// <summary>
/// Its elements stand one spacing apart on local y; after Play, exactly one sits at local y 0.
/// </summary>
public class Barrel : MonoBehaviour {

	public BarrelElement[] elements;
	public float spacing = 1f, stepTime = 0.1f;
	private int _position;

	public float Play()
	{
		int steps = Random.Range(elements.Length, elements.Length * 3);
		_position += steps;
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].transform.localPosition = new Vector3(0, (i + _position) % elements.Length * spacing, 0);
		}
		return steps * stepTime;
	}
}
