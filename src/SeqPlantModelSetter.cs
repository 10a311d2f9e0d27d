using UnityEngine;

/// <summary>
/// In the editor, shows the model of a plant object (NPC, static model, teleport) where it is
/// planted, so a sequence can be laid out around it.
/// </summary>
public class SeqPlantModelSetter : MonoBehaviour
{
	private GameObject body;

	public void ReloadBody()
	{
		PlantObjectController plant = GetComponent<PlantObjectController>();
		if (body != null)
			DestroyImmediate(body);
		if (plant == null)
			return;
		PlantObjectData data = plant.ExportData();
		if (string.IsNullOrEmpty(data.model))
			return;

		GameObject prefab = Resources.Load(data.model) as GameObject;
		if (prefab == null)
			return;
		body = (GameObject)Instantiate(prefab);
		body.transform.parent = transform;
		body.transform.localPosition = Vector3.zero;
		body.transform.localRotation = Quaternion.identity;
	}
}
