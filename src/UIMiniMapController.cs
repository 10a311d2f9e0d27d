/*
 * Keeps a mini map centered on the player, with one marker sprite per living, non-disappearing
 * stage role. Markers are cloned from a hidden template and colored by their relation to the local
 * role. Each frame, Update places the markers at their world x and z scaled by miniMapScale, then
 * scrolls the clip panel so the player stays centered. Initialization drops markers of roles no
 * longer on the stage, rotates the map to the camera angle and loads the scene's map texture.
 * RoleDisappear removes a single marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMiniMapController : MonoBehaviourEx
{
	public GameObject mapAnchor;

	public UIPanel panel_MiniMap;

	public UITexture texture_Map;

	public UISprite sprite_MapRole;

	/// <summary>
	/// Map units per world unit, used both for marker positions and for the panel offset.
	/// </summary>
	public float miniMapScale = 1.73f;

	/// <summary>
	/// Markers keyed by role ID; UpdateRole creates them, and only Initialization and RoleDisappear
	/// destroy them.
	/// </summary>
	private Dictionary<uint, UISprite> sprite_MapRoles = new Dictionary<uint, UISprite>();

	private void Update()
	{
		this.UpdateRole();
		if (Singleton<Stage>.Inst.player != null)
		{
			// Rotates the player position by the negative camera angle, matching the anchor
			// rotation set in Initialization. It then offsets the panel the opposite way so the
			// player's point sits at the center of the view.
			Vector3 vector = Quaternion.AngleAxis(-Singleton<Stage>.Inst.cameraRotation, Vector3.up) * Singleton<Stage>.Inst.player.position;
			this.panel_MiniMap.clipOffset = new Vector2(vector.x, vector.z) * this.miniMapScale;
			this.panel_MiniMap.cachedTransform.localPosition = -this.panel_MiniMap.clipOffset;
		}
	}

	public void Initialization()
	{
		this.sprite_MapRole.gameObject.SetActive(false);
		// Keys are copied first because removing from the dictionary while enumerating its keys
		// would throw.
		uint[] array = new uint[this.sprite_MapRoles.Count];
		this.sprite_MapRoles.Keys.CopyTo(array, 0);
		for (int i = 0; i < array.Length; i++)
		{
			if (!Singleton<Stage>.Inst.roles.ContainsKey(array[i]))
			{
				UnityEngine.Object.Destroy(this.sprite_MapRoles[array[i]].gameObject);
				this.sprite_MapRoles.Remove(array[i]);
			}
		}
		this.mapAnchor.transform.localRotation = Quaternion.Euler(0f, 0f, Singleton<Stage>.Inst.cameraRotation);
		// The scene ID is padded to five digits, so scene 42 loads MAP_00042.
		TextureManager.Load("MAP_" + Singleton<Stage>.Inst.sceneId.ToString("00000"), this.texture_Map);
	}

	public void UpdateRole()
	{
		foreach (uint current in Singleton<Stage>.Inst.roles.Keys)
		{
			// Dead and disappearing roles are skipped, so their markers keep their last position
			// until removed.
			if (!Singleton<Stage>.Inst.roles[current].isDead)
			{
				if (!Singleton<Stage>.Inst.rolesDisappearing.ContainsKey(current))
				{
					if (!this.sprite_MapRoles.ContainsKey(current))
					{
						GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.sprite_MapRole.gameObject);
						gameObject.SetActive(true);
						gameObject.transform.parent = this.sprite_MapRole.cachedTransform.parent;
						gameObject.transform.localScale = Vector3.one;
						gameObject.transform.localRotation = Quaternion.identity;
						UISprite component = gameObject.GetComponent<UISprite>();
						// The color is chosen only when the marker is created, in priority order.
						// The local role and units it owns are blue, the same force is green,
						// chest NPCs are amber and everyone else is red. UpdateRole(uint) applies
						// this rule again later.
						if (current == Singleton<Role>.Inst.roleId)
						{
							component.color = Consts.Unity_Color_MiniMapBlue;
						}
						else if (Singleton<Stage>.Inst.roles[current].ownerId == Singleton<Role>.Inst.roleId)
						{
							component.color = Consts.Unity_Color_MiniMapBlue;
						}
						else if (Singleton<Stage>.Inst.roles[current].force == Singleton<Role>.Inst.appearanceData.force)
						{
							component.color = Consts.Unity_Color_Green;
						}
						else if (Singleton<Data>.Inst.npcStageData.ContainsKey(Singleton<Stage>.Inst.roles[current].npcStageId) && Singleton<Data>.Inst.npcStageData[Singleton<Stage>.Inst.roles[current].npcStageId].rank == ENpcRank.Chest)
						{
							component.color = new Color32(255, 186, 0, 255);
						}
						else
						{
							component.color = Consts.m_Color_Red;
						}
						this.sprite_MapRoles.Add(current, component);
					}
					// Markers use unrotated world coordinates; the map anchor's rotation lines
					// them up with the camera.
					this.sprite_MapRoles[current].cachedTransform.localPosition = new Vector3(Singleton<Stage>.Inst.roles[current].transform.position.x, Singleton<Stage>.Inst.roles[current].transform.position.z, 0f) * this.miniMapScale;
				}
			}
		}
	}

	public void UpdateRole(uint roleId)
	{
		UISprite uISprite;
		// Roles without a marker are ignored.
		if (!this.sprite_MapRoles.TryGetValue(roleId, out uISprite))
		{
			return;
		}
		if (roleId == Singleton<Role>.Inst.roleId)
		{
			uISprite.color = Consts.Unity_Color_MiniMapBlue;
		}
		else if (Singleton<Stage>.Inst.roles[roleId].ownerId == Singleton<Role>.Inst.roleId)
		{
			uISprite.color = Consts.Unity_Color_MiniMapBlue;
		}
		else if (Singleton<Stage>.Inst.roles[roleId].force == Singleton<Role>.Inst.appearanceData.force)
		{
			uISprite.color = Consts.Unity_Color_Green;
		}
		else if (Singleton<Data>.Inst.npcStageData.ContainsKey(Singleton<Stage>.Inst.roles[roleId].npcStageId) && Singleton<Data>.Inst.npcStageData[Singleton<Stage>.Inst.roles[roleId].npcStageId].rank == ENpcRank.Chest)
		{
			uISprite.color = new Color32(255, 186, 0, 255);
		}
		else
		{
			uISprite.color = Consts.m_Color_Red;
		}
	}

	public void RoleDisappear(uint roleId)
	{
		if (!this.sprite_MapRoles.ContainsKey(roleId))
		{
			return;
		}
		UnityEngine.Object.Destroy(this.sprite_MapRoles[roleId].gameObject);
		this.sprite_MapRoles.Remove(roleId);
	}
}
