/*
 * Applies baked lightmaps and tunes the stage's scene light for one of three lighting variants.
 * ShowTimeLightMapHolder picks a variant from the server hour and runs ShowLightMapHolder. That
 * method names an asset from a stage id, loads it through Load into m_Holder when needed, sets the
 * light and passes m_Holder to LightMapUpdate. SwitchLightMap sets m_IsLightMap from quality, and
 * LightMapUpdate reads that flag, so the flag has to be set before the update runs.
 */
using System.Collections;
using UnityEngine;

public class LightMapManager : MonoBehaviour{

	private static LightMapManager _Self;
	/// <summary>
	/// 天氣狀態，0:無天氣 1:太陽 2:雨天 3:月亮
	/// </summary>
	public eWeatherType Type;
	
	public LightmapSettingsHolder m_Holder;
	
	public bool m_IsLightMap = false;

	public static LightMapManager m_Self
	{
		get
		{
			// Created lazily as a new GameObject on first access; _Self is set only here.
			if(_Self == null)
			{
				_Self = new GameObject("LightMapManager").AddComponent<LightMapManager>();
				_Self.transform.localScale		= Vector3.one;
				_Self.transform.localPosition	= Vector3.zero;
				_Self.transform.localEulerAngles= Vector3.zero;
			}
			return _Self;
		}
	}
	
	/// <summary>
	/// Every quality except Low turns lightmaps on and reapplies the current holder, while Low
	/// clears the lightmap array instead. Either way the scene light, when present, ends up enabled
	/// exactly when lightmaps are on.
	/// </summary>
	public void SwitchLightMap(EQuality iQuality)
	{
		if(iQuality == EQuality.Low)
		{
			m_IsLightMap = false;
		}
		else
		{
			m_IsLightMap = true;
		}
		
		if(m_IsLightMap)
		{
			LightMapUpdate(m_Holder);
		}
		else
		{
			LightmapSettings.lightmaps = null;
			D.Log("----------材質:Null---------");

			if(Singleton<Stage>.Inst.m_LightScene != null)
				D.Log("----------場景燈光:" + ( Singleton<Stage>.Inst.m_LightScene.enabled) + "---------");

		}
		if(Singleton<Stage>.Inst.m_LightScene != null)
		{
			if(m_IsLightMap)
				Singleton<Stage>.Inst.m_LightScene.enabled = true;
			else
				Singleton<Stage>.Inst.m_LightScene.enabled = false;
		}
	}
	
	/// <summary>
	/// 依據組別跟現在時間顯示燈光設定
	/// </summary>
	/// <param name="iID"></param>
	/// <returns></returns>
	public IEnumerator ShowTimeLightMapHolder(ushort iID)
	{

        System.DateTime _DataTime = Singleton<Role>.Inst.serverDateTime;

        // Hours 7 through 17 of the server time select variant 1 and any other hour selects 3, so
        // 18:00 gives 3; variant 2 is never chosen here.
        if (_DataTime.Hour >= 7 && _DataTime.Hour < 18)
            yield return CoroutineMgr.StartCoroutineEx(ShowLightMapHolder(iID, 1)).coroutine;
        else
            yield return CoroutineMgr.StartCoroutineEx(ShowLightMapHolder(iID, 3)).coroutine;
        yield return null;
    }

	/// <summary>
	/// 透過關卡傳入為止讀取指定燈光配置
	/// </summary>
	/// <param name="iID"></param>
	/// <param name="iTeamType">0Default 1:白天 2:雨天 3:夜晚</param>
	/// <returns></returns>
	public IEnumerator ShowLightMapHolder(ushort iID , int iTeamType = 1)
	{
		// Zero-pads the id to five digits and appends a suffix per variant, so id 42 with variant
		// 1 becomes 00042LightMap-A. Variants outside 1 to 3 add no suffix and skip both the load
		// and the light settings below.
		string _StringTmp = iID.ToString("00000");
		switch(iTeamType)
		{
			case 1:
				_StringTmp += "LightMap-A";
				break;
			case 2:
				_StringTmp += "LightMap-B";
				break;
			case 3:
				_StringTmp += "LightMap-C";
				break;
		}
		
        // A reload happens only when nothing is held or the held asset's name differs; each
        // variant passes Load a first argument one less than itself.
        if (m_Holder == null || m_Holder.name != _StringTmp)
		{
			switch(iTeamType)
			{
				case 1:
					yield return CoroutineMgr.StartCoroutineEx(m_Self.Load(0,_StringTmp)).coroutine;
					break;
				case 2:
					yield return CoroutineMgr.StartCoroutineEx(m_Self.Load(1,_StringTmp)).coroutine;
					break;
				case 3:
					yield return CoroutineMgr.StartCoroutineEx(m_Self.Load(2,_StringTmp)).coroutine;
					break;
			}
		}
		yield return null;
		if(Singleton<Stage>.Inst.m_LightScene != null)
		{
			Light _Light = Singleton<Stage>.Inst.m_LightScene;
			switch(iTeamType)
			{
				case 1:
					_Light.color = new Color32(255,237,159,0xff);
					_Light.intensity = .4f;
					_Light.shadowStrength = .75f;
					break;
				case 2:
					_Light.color = new Color32(251,220,89,0xff);
					_Light.intensity = .5f;
					_Light.shadowStrength = .9f;
					break;
				case 3:
					_Light.color = new Color32(131,174,178,0xff);
					_Light.intensity = .3f;
					_Light.shadowStrength = 1f;
					break;
			}
		}
        
        // The variant number is stored by casting it to the weather enum. The holder is applied
        // even after a failed load, and in that case LightMapUpdate clears the lightmaps.
        Type = (eWeatherType)iTeamType;
		LightMapUpdate(m_Holder);

        switch(Main.state){
	        case EScene.ToGame:
	        case EScene.Game:
                RenderSettingsController.SetRender(ERenderKind.Battle, EQuality.None, eWeatherType.None);
	            break;
        }
    }



	/// <summary>
	/// 確實更新寫入Holder
	/// </summary>
	/// <param name="iHolder"></param>
	public void LightMapUpdate(LightmapSettingsHolder iHolder)
	{
		// A null holder, such as one left by a failed Load, removes all lightmaps and switches the
		// scene light off, then returns without touching colour space, mode or probes.
		if(iHolder == null)
		{
			D.Log("----------無LightMap資源檔---------");
			
			LightmapSettings.lightmaps = null;
			
			if(Singleton<Stage>.Inst.m_LightScene != null)
				Singleton<Stage>.Inst.m_LightScene.enabled = false;
			
			return;
		}
		else
		{
			for(int ind = 0; ind < iHolder.lightmaps.Length; ind++)
				if(iHolder.lightmaps[ind].lightmapFar != null)
					D.Log("----------材質" + (ind + 1) + ":" + iHolder.lightmaps[ind].lightmapFar.ToString() + "---------");
		}
		
		
		// Colour space, mode and probes are copied even when lightmaps are off; only the lightmap
		// array depends on m_IsLightMap.
		LightmapSettings.bakedColorSpace			= iHolder.bakedColorSpace;
		
		LightmapSettings.lightmapsMode				= iHolder.lightmapsMode;
		
		LightmapSettings.lightProbes				= iHolder.lightProbes;
		
		//SwitchQuality
		LightmapData[] _Lightmaps;
		if(m_IsLightMap)
		{
			_Lightmaps = new LightmapData[iHolder.lightmaps.Length];
			for(int ind = 0; ind < iHolder.lightmaps.Length; ind++)
			{
				_Lightmaps[ind] = new LightmapData();
				if(iHolder.lightmaps[ind].lightmapFar != null)
					_Lightmaps[ind].lightmapFar = iHolder.lightmaps[ind].lightmapFar;
				if(iHolder.lightmaps[ind].lightmapNear != null)
					_Lightmaps[ind].lightmapNear = iHolder.lightmaps[ind].lightmapNear;
			}
		}
		else
		{
			_Lightmaps = null;
		}

		if(Singleton<Stage>.Inst.m_LightScene != null)
		{
			if(m_IsLightMap)
				Singleton<Stage>.Inst.m_LightScene.enabled = true;
			else
				Singleton<Stage>.Inst.m_LightScene.enabled = false;
		}

		if(Singleton<Stage>.Inst.m_LightScene != null)
			D.Log("----------場景燈光:" + ( Singleton<Stage>.Inst.m_LightScene.enabled) + "---------");
		
		LightmapSettings.lightmaps					= _Lightmaps;	
	}

	/// <summary>
	/// Waits for the resource coroutine to fill _Obj, then stores an instantiated copy of the
	/// loaded asset as m_Holder, or null if nothing came back.
	/// </summary>
	public IEnumerator Load(int iInt , string iName)
	{
		RMSUnityObject _Obj = new RMSUnityObject();
		yield return CoroutineMgr.StartCoroutineEx(
			RMS.LoadLightMapResource(iName , _Obj ,this)
			, null
            , this).coroutine;

		if(_Obj.data != null)
		{
			LightmapSettingsHolder _Holder = Instantiate(_Obj.data) as LightmapSettingsHolder;
			m_Holder = _Holder;
		}
		else
		{
			m_Holder = null;
			D.LogError("RMS資源找不到" + iName);
		}
	}


}
