/*
 * Spreads the children evenly on a circle of the given radius, in edit mode too, whenever
 * repositionNow is set. Child 0 sits at angle zero and the rest follow clockwise because y is
 * negated.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RepositionClockwise : MonoBehaviour
{
	public bool repositionNow;
	public float radius = 200f;

	void Start()
	{
		repositionNow = true;
	}

	void Update()
	{
		if (repositionNow)
		{
			Reposition();
			repositionNow = false;
		}
	}
	
	void Reposition ()
	{
		int count = transform.childCount;
		if (count == 0) return;
		
		float angle = Mathf.PI * 2f / count;
		for (int i = 0; i < count; i++)
		{
			float x = angle * i;
			Vector3 position = new Vector3(Mathf.Cos(x) * radius, -Mathf.Sin(x) * radius, 0f);
			transform.GetChild(i).localPosition = position;
		}
	}
}
