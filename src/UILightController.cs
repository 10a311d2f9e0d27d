using System.Collections;
using UnityEngine;

/// <summary>
/// The light that shows 3D models inside screens. Screens turn it on with SetUILight, either
/// aimed at a model or at a fixed place and angle; turning its object off puts it out.
/// </summary>
public class UILightController : MonoBehaviour
{
	private Light uiLight;

	private Light GetLight()
	{
		if (uiLight == null)
		{
			uiLight = GetComponent<Light>();
			if (uiLight == null)
				uiLight = gameObject.AddComponent<Light>();
		}
		return uiLight;
	}

	/// <summary>
	/// Lights the target from in front: the light stands height above it and distance towards the
	/// camera, looking at it.
	/// </summary>
	public void SetUILight(Transform target, float shadowStrength, float height, float distance, float intensity, Color color)
	{
		gameObject.SetActive(true);
		Light light = GetLight();
		if (target != null)
		{
			transform.position = target.position + target.up * height - target.forward * distance;
			transform.LookAt(target);
		}
		light.shadowStrength = shadowStrength;
		light.intensity = intensity;
		light.color = color;
	}

	/// <summary>
	/// Places the light at position with the given angles, and turns it on after delay seconds.
	/// </summary>
	public void SetUILight(Vector3 position, Vector3 eulerAngles, float intensity, Color color, LightShadows shadows = LightShadows.Soft, float shadowStrength = 1f, float delay = 0f)
	{
		gameObject.SetActive(true);
		Light light = GetLight();
		transform.localPosition = position;
		transform.localEulerAngles = eulerAngles;
		light.intensity = intensity;
		light.color = color;
		light.shadows = shadows;
		light.shadowStrength = shadowStrength;
		if (delay > 0f)
		{
			light.enabled = false;
			StartCoroutine(TurnOn(delay));
		}
		else
		{
			light.enabled = true;
		}
	}

	private IEnumerator TurnOn(float delay)
	{
		yield return new WaitForSeconds(delay);
		GetLight().enabled = true;
	}
}
