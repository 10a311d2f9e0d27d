/*
 * Sets Unity's global fog and ambient light for whichever kind of scene is being shown. SetRender
 * is the single entry point. It records the kind, picks a time-of-day look for Main and City from
 * the server clock, or takes the light-map weather for Battle. It then writes fixed fog and colour
 * values per kind. Ambient colour goes through SetAmbientLight, which forces white on Low quality,
 * except for UI3DNearly, which writes it directly through SetRenderDetails.
 */
using UnityEngine;
using System;

/// <summary>
/// 渲染总控制
/// </summary>
public class RenderSettingsController
{    
    /// <summary>
    /// Last kind passed to SetRender, including None and UI3D.
    /// </summary>
    public static ERenderKind m_RenderKind = ERenderKind.None;
    /// <summary>
    /// Last kind other than None and UI3D, so it survives temporary UI3D or None calls.
    /// </summary>
    private static ERenderKind CurrentRender;

    /// <summary>
    /// Each call overwrites the global RenderSettings, so the most recent call wins. Kinds with no
    /// case (such as None) get only the shared fog settings applied below.
    /// </summary>
    public static void SetRender(ERenderKind iRenderKind = ERenderKind.None, EQuality iQuality = default(EQuality),
        eWeatherType iWeather = default(eWeatherType))
    {
        m_RenderKind = iRenderKind;
        EQuality iCurrQuality = Singleton<Setting>.Inst.quality;
        // Starts from the light map's weather. Main and City replace it with a clock-based value,
        // and other kinds keep it.
        eWeatherType eType = LightMapManager.m_Self.Type;
        System.DateTime serverDateTime = Singleton<Role>.Inst.serverDateTime;
        // Hour ranges use the server clock, not the device clock: 7–14 is Morning, 15–17 is
        // Afternoon, and every other hour, including 0–6, is Night. For example, 06:59 gives Night
        // and 15:00 gives Afternoon.
        if (iRenderKind == ERenderKind.Main || iRenderKind == ERenderKind.City)
        {
            if (serverDateTime.Hour < 15 && serverDateTime.Hour >= 7)
            {
                eType = eWeatherType.Morning;
            }
            else if (serverDateTime.Hour < 18 && serverDateTime.Hour >= 15)
            {
                eType = eWeatherType.Afternoon;
            }
            else
            {
                eType = eWeatherType.Night;
            }
        }
        else if (iRenderKind == ERenderKind.Battle)
        {
            eType = LightMapManager.m_Self.Type;
        }        
        // These global fog values are written for every kind before the per-kind switch, so no
        // kind can keep different values for them.
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogDensity = 0.05f;
        RenderSettings.haloStrength = 0.5f;
        RenderSettings.flareStrength = 1;
        RenderSettings.flareFadeSpeed = 3;
        // UI3D is excluded so that a 3D UI overlay does not replace the remembered scene kind.
        if(iRenderKind != ERenderKind.None && iRenderKind != ERenderKind.UI3D)
        {
            CurrentRender = iRenderKind;
        }
        switch (iRenderKind)
        {
            case ERenderKind.Login:
                RenderSettings.fogStartDistance = -100;
                RenderSettings.fogEndDistance = 1800;
                RenderSettings.fogColor = new Color32(141, 255, 241, 255);
                SetAmbientLight(new Color32(170, 149, 191, 255));
                break;
            // Treasure and CreateRole fall through to the same dark fog and lilac ambient.
            case ERenderKind.Treasure:
            case ERenderKind.CreateRole:
                RenderSettings.fogStartDistance = 10;
                RenderSettings.fogEndDistance = 50;
                RenderSettings.fogColor = new Color32(35, 31, 45, 255);
                SetAmbientLight(new Color32(204, 168, 219, 255));
                break;
            case ERenderKind.ModelShow:
                RenderSettings.fogStartDistance = 10;
                RenderSettings.fogEndDistance = 50;
                RenderSettings.fogColor = new Color32(35, 31, 45, 255);
                SetAmbientLight(new Color32(157, 160, 176, 255));
                break;
            case ERenderKind.WorldMap:
                RenderSettings.fogStartDistance = 70;
                RenderSettings.fogEndDistance = 200;
                RenderSettings.fogColor = new Color32(142, 255, 232, 255);
                SetAmbientLight(new Color32(144, 176, 166, 255));
                break;
            // Battle and City use identical values for each weather. If eType is a weather other
            // than Morning, Afternoon or Night, nothing here runs. The previous fog distances, fog
            // colour and ambient light then stay in place.
            case ERenderKind.Battle:
                if (eType == eWeatherType.Morning)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 100;
                    RenderSettings.fogColor = new Color32(105, 207, 207, 255);
                    SetAmbientLight(new Color32(124, 166, 191, 255));
                }
                else if (eType == eWeatherType.Afternoon)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 80;
                    RenderSettings.fogColor = new Color32(87, 57, 92, 255);
                    SetAmbientLight(new Color32(193, 141, 161, 255));
                }
                else if (eType == eWeatherType.Night)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 60;
                    RenderSettings.fogColor = new Color32(23, 26, 51, 255);
                    SetAmbientLight(new Color32(132, 144, 178, 255));
                }
                break;
            // Main keeps the same colours as Battle at night, but its fog ends much farther out:
            // 500, 400 or 300 against 100, 80 or 60.
            case ERenderKind.Main:
                if (eType == eWeatherType.Morning)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 500;
                    RenderSettings.fogColor = new Color32(122, 207, 234, 255);
                    SetAmbientLight(new Color32(182, 166, 188, 255));
                }
                else if (eType == eWeatherType.Afternoon)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 400;
                    RenderSettings.fogColor = new Color32(107, 50, 73, 255);
                    SetAmbientLight(new Color32(193, 141, 161, 255));
                }
                else if (eType == eWeatherType.Night)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 300;
                    RenderSettings.fogColor = new Color32(23, 26, 51, 255);
                    SetAmbientLight(new Color32(132, 144, 178, 255));
                }
                break;
            case ERenderKind.City:
                if (eType == eWeatherType.Morning)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 100;
                    RenderSettings.fogColor = new Color32(105, 207, 207, 255);
                    SetAmbientLight(new Color32(124, 166, 191, 255));
                }
                else if (eType == eWeatherType.Afternoon)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 80;
                    RenderSettings.fogColor = new Color32(87, 57, 92, 255);
                    SetAmbientLight(new Color32(193, 141, 161, 255));
                }
                else if (eType == eWeatherType.Night)
                {
                    RenderSettings.fogStartDistance = 20;
                    RenderSettings.fogEndDistance = 60;
                    RenderSettings.fogColor = new Color32(23, 26, 51, 255);
                    SetAmbientLight(new Color32(132, 144, 178, 255));
                }
                break;

            // Only ambient is changed, so the fog distances and colour from the previous kind
            // remain.
            case ERenderKind.UI3D:
                SetAmbientLight(new Color32(195, 162, 192, 255));
                break;
            case ERenderKind.UI3DNearly:
                {
                    // A value of 3 marks Low quality; any other quality leaves it at 1.
                    int aQuality = 1;
                    switch (iCurrQuality)
                    {
                        case EQuality.Low:
                            aQuality = 3;
                            break;
                    }
                    // This bypasses SetAmbientLight, so the quality check is done above instead.
                    // The result still matches the other kinds: Low gives white, otherwise
                    // (195,162,192).
                    SetRenderDetails(20, 400, aQuality == 3 ? new Color32(255, 255, 255, 255) : new Color32(195, 162, 192, 255));
                }
                break;
        }
    }

    /// <summary>
    /// On Low quality the requested colour is discarded and ambient becomes full white. For
    /// example, Login on Low gets (255,255,255) instead of (170,149,191).
    /// </summary>
    private static void SetAmbientLight(Color32 iAmbientColor)
    {
        if (Singleton<Setting>.Inst.quality != EQuality.Low)
            RenderSettings.ambientLight = iAmbientColor;
        else
            RenderSettings.ambientLight = new Color32(255, 255, 255, 255);
    }    

    /// <summary>
    /// Writes fog distances and ambient unconditionally, with no quality override. Callers must
    /// apply any quality choice before calling.
    /// </summary>
    private static void SetRenderDetails(float iFogSD, float iFogED, Color32 iAmblientColor)
    {
        RenderSettings.fogStartDistance = iFogSD;
        RenderSettings.fogEndDistance = iFogED;
        RenderSettings.ambientLight = iAmblientColor;
    }
}
