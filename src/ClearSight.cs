using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the camera: keeps the view to its targets clear, hiding the renderers that stand between
/// the camera and a target and showing them again once they no longer do.
/// </summary>
public class ClearSight : MonoBehaviour
{
	private List<Transform> targets = new List<Transform>();
	private List<Renderer> hidden = new List<Renderer>();

	public void Clear()
	{
		targets.Clear();
		ShowHidden();
	}

	public void AddTarget(Transform iTarget)
	{
		if (iTarget != null && !targets.Contains(iTarget))
			targets.Add(iTarget);
	}

	private void ShowHidden()
	{
		for (int i = 0; i < hidden.Count; i++)
		{
			if (hidden[i] != null)
				hidden[i].enabled = true;
		}
		hidden.Clear();
	}

	private void LateUpdate()
	{
		ShowHidden();
		Vector3 eye = transform.position;
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i] == null)
				continue;
			Vector3 direction = targets[i].position - eye;
			RaycastHit[] hits = Physics.RaycastAll(new Ray(eye, direction.normalized), direction.magnitude);
			for (int j = 0; j < hits.Length; j++)
			{
				if (hits[j].transform.IsChildOf(targets[i]))
					continue;
				Renderer renderer = hits[j].collider.GetComponent<Renderer>();
				if (renderer != null && renderer.enabled)
				{
					renderer.enabled = false;
					hidden.Add(renderer);
				}
			}
		}
	}
}
