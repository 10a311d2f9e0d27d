/*
 * Grades the running device from Unity's SystemInfo values. CalScore adds eighteen per-feature
 * scores, each from 1 to 8, computes the total once and keeps it. GetDeviecLevel and
 * GetDeviceSummary turn that total into a LOW, MIDDLE or HIGH level and a label. GetSystemMemoryLv
 * and GetGraphicsMemoryLv grade a single memory size on their own thresholds. ShowDetail builds a
 * readable multi-line dump of the raw values.
 */
using System.Text;
using UnityEngine;

public class DeviceInfo : Singleton<DeviceInfo>
{
    public enum Level : int 
    {
        NONE = 0,
        LOW,
        MIDDLE,
        HIGH,
    }
    
    
    /// <summary>
    /// Each constant equals its suffix, so the sub-scores read as points from 1 to 8.
    /// </summary>
    private const int SCORE_8 = 8;
    private const int SCORE_7 = 7;
    private const int SCORE_6 = 6;
    private const int SCORE_5 = 5;
    private const int SCORE_4 = 4;
    private const int SCORE_3 = 3;
    private const int SCORE_2 = 2;
    private const int SCORE_1 = 1;
    /// <summary>
    /// Cached total from CalScore. 0 means it hasn't been computed yet.
    /// </summary>
    private int deviceScore = 0; 

    /// <summary>
    /// Sizes are in megabytes. 1800 and up is HIGH, 900 to 1799 is MIDDLE, and below 900 is LOW;
    /// for example, 1024 gives MIDDLE.
    /// </summary>
    public Level GetSystemMemoryLv()
    {
        int memory = SystemInfo.systemMemorySize;
        if (memory >= 1800)
        {
            return Level.HIGH;
        }
        else if (memory >= 900 && memory < 1800)
        {
            return Level.MIDDLE;
        }

        return Level.LOW;
    }

    /// <summary>
    /// Same grading for graphics memory with lower cut points: 900 and up is HIGH, 500 to 899 is
    /// MIDDLE, otherwise LOW.
    /// </summary>
    public Level GetGraphicsMemoryLv()
    {
        int memory = SystemInfo.graphicsMemorySize;
        if (memory >= 900)
        {
            return Level.HIGH;
        }
        else if (memory >= 500 && memory < 900)
        {
            return Level.MIDDLE;
        }

        return Level.LOW;
    }

    /// <summary>
    /// The total ranges from 18, with every feature at 1, to 78, with every feature at its top
    /// score. Below 50 is LOW, 50 to 59 is MIDDLE, and 60 and up is HIGH. Each call also logs the
    /// score.
    /// </summary>
    public Level GetDeviecLevel() 
    {
        int score = CalScore();
        D.Log("System Score : " + score);
        if (score < 50)
        {
            return Level.LOW;
        }
        else if (score < 60)
        {
            return Level.MIDDLE;
        }
        else 
        {
            return Level.HIGH;
        }
    }

    /// <summary>
    /// GetDeviecLevel only returns LOW, MIDDLE or HIGH, so one of the three labels is always set
    /// and the empty start value is never returned.
    /// </summary>
    public string GetDeviceSummary() 
    {
        string summary = string.Empty;

        switch (GetDeviecLevel())
        {
            case Level.HIGH:
                summary = "高端設備";
                break;
            case Level.MIDDLE:
                summary = "中端設備";
                break;
            case Level.LOW:
                summary = "低端設備";
                break;
        }
        
        return summary;
    }

    

    /// <summary>
    /// Every sub-score is at least 1, so the sum is at least 18. The cache test therefore passes
    /// only on the first call, and later calls return the stored total.
    /// </summary>
    public int CalScore()
	{
        if(deviceScore <= 0)
		    deviceScore = GetGraphicsDeviceVersion() 
			    + GetGraphicsMemorySize() 
			    + GetGraphicsPixelFillrate()
			    + GetGraphicsShaderLevel() 
			    + GetMaxTextureSize() 
			    + GetNpotSupport() 
			    + GetProcessorCount() 
			    + GetSupportedRenderTargetCount() 
			    + GetSystemMemorySize()
			    + GetSupports3DTextures() 
			    + GetSupportsComputeShaders() 
			    + GetSupportsImageEffects() 
			    + GetSupportsInstancing() 
			    + GetSupportsRenderTextures() 
			    + GetSupportsRenderToCubemap() 
			    + GetSupportsShadows() 
			    + GetSupportsStencils() 
			    + GetSupportsVertexPrograms();
        
        return deviceScore;
	}

    /// <summary>
    /// Appends each label and value followed by a line break, except for the last line, system
    /// memory.
    /// </summary>
    public string ShowDetail()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("deviceModel : "  + SystemInfo.deviceModel); builder.AppendLine();
        builder.Append("deviceName : " + SystemInfo.deviceName); builder.AppendLine();
        builder.Append("deviceType : " + SystemInfo.deviceType.ToString()); builder.AppendLine();
        builder.Append("deviceUniqueIdentifier : " + SystemInfo.deviceUniqueIdentifier); builder.AppendLine();
        builder.Append("graphicsDeviceID : " + SystemInfo.graphicsDeviceID.ToString()); builder.AppendLine();
        builder.Append("graphicsDeviceName : " + SystemInfo.graphicsDeviceName); builder.AppendLine();
        builder.Append("graphicsDeviceVendor : " + SystemInfo.graphicsDeviceVendor); builder.AppendLine();
        builder.Append("graphicsDeviceVendorID : " + SystemInfo.graphicsDeviceVendorID.ToString()); builder.AppendLine();
        builder.Append("graphicsDeviceVersion : " + SystemInfo.graphicsDeviceVersion); builder.AppendLine();
        builder.Append("graphicsMemorySize 顯卡記憶體: " + SystemInfo.graphicsMemorySize.ToString()); builder.AppendLine();
        builder.Append("graphicsPixelFillrate 近似\u200B\u200B像素填充率: " + SystemInfo.graphicsPixelFillrate.ToString()); builder.AppendLine();
        builder.Append("graphicsShaderLevel設備著色能力水平 : " + SystemInfo.graphicsShaderLevel.ToString()); builder.AppendLine();
        builder.Append("maxTextureSize 最大紋理尺寸: " + SystemInfo.maxTextureSize.ToString()); builder.AppendLine();
        builder.Append("npotSupport 支持NPOT: " + SystemInfo.npotSupport.ToString()); builder.AppendLine();
        builder.Append("operatingSystem 作業系統: " + SystemInfo.operatingSystem); builder.AppendLine();
        builder.Append("processorCount 處理器數量: " + SystemInfo.processorCount.ToString()); builder.AppendLine();
        builder.Append("processorType 處理器名稱: " + SystemInfo.processorType); builder.AppendLine();
        builder.Append("supportedRenderTargetCount 有多少同時渲染目標: " + SystemInfo.supportedRenderTargetCount.ToString()); builder.AppendLine();
        builder.Append("supports3DTextures 3D紋理: " + SystemInfo.supports3DTextures.ToString()); builder.AppendLine();
        builder.Append("supportsAccelerometer 加速度計: " + SystemInfo.supportsAccelerometer.ToString()); builder.AppendLine();
        builder.Append("supportsComputeShaders 支持計算著色器: " + SystemInfo.supportsComputeShaders.ToString()); builder.AppendLine();
        builder.Append("supportsImageEffects 支持圖像效果: " + SystemInfo.supportsImageEffects.ToString()); builder.AppendLine();
        builder.Append("supportsInstancing GPU繪製調用實例化: " + SystemInfo.supportsInstancing.ToString()); builder.AppendLine();
        builder.Append("supportsLocationService 設備能夠報告它的位置: " + SystemInfo.supportsLocationService.ToString()); builder.AppendLine();
        builder.Append("supportsRenderTextures 渲染紋理: " + SystemInfo.supportsRenderTextures.ToString()); builder.AppendLine();
        builder.Append("supportsRenderToCubemap 立方體渲染紋理: " + SystemInfo.supportsRenderToCubemap.ToString()); builder.AppendLine();
        builder.Append("supportsShadows 陰影支持: " + SystemInfo.supportsShadows.ToString()); builder.AppendLine();
        builder.Append("supportsSparseTextures 稀疏紋理: " + SystemInfo.supportsSparseTextures.ToString()); builder.AppendLine();
        builder.Append("supportsStencil 模板緩存: " + SystemInfo.supportsStencil.ToString()); builder.AppendLine();
        builder.Append("supportsVertexPrograms 頂點著色器: " + SystemInfo.supportsVertexPrograms.ToString()); builder.AppendLine();
        builder.Append("systemMemorySize 系統記憶體: " + SystemInfo.systemMemorySize);
        return builder.ToString();
    }

    /// <summary>
    /// Matches by substring. A version string containing OpenGL ES 3.0 scores 8, and one containing
    /// OpenGL ES 2.0 scores 5. Any other string, such as one naming OpenGL ES 3.1 or another
    /// graphics API, scores 1.
    /// </summary>
    private int GetGraphicsDeviceVersion()
    {
        if (SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES 3.0") >= 0)
            return SCORE_8;
        else if (SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES 2.0") >= 0)
            return SCORE_5;
        return SCORE_1;
    }

    /// <summary>
    /// Graphics memory scoring: 900 and up scores 8, 500 to 899 scores 5, 300 to 499 scores 3, and
    /// below 300 scores 1. For example, 512 scores 5.
    /// </summary>
    public int GetGraphicsMemorySize()
	{
        int memory = SystemInfo.graphicsMemorySize;
        if (memory >= 900)
        {
            return SCORE_8;
        }
        else if (memory >= 500 && memory < 900 )
        {
            return SCORE_5;
        }
        else if (memory >= 300 && memory < 500)
        {
            return SCORE_3;
        }
        return SCORE_1;	
	}
	
	private int GetGraphicsPixelFillrate(){
		// Any non-negative fill rate scores 3, and a negative value scores 1.
		return SystemInfo.graphicsPixelFillrate >= 0 ? SCORE_3 : SCORE_1;
	}
	private int GetGraphicsShaderLevel()
	{
		// Shader level 30 and up scores 3.
		return SystemInfo.graphicsShaderLevel >= 30 ? SCORE_3 : SCORE_1;
	}
	
	/// <summary>
	/// 8192 and up scores 8, 4096 to 8191 scores 5, 2048 to 4095 scores 3, and anything lower
	/// scores 1.
	/// </summary>
	private int GetMaxTextureSize()
	{
		int maxTextureSize = SystemInfo.maxTextureSize;
		if (maxTextureSize >= 8192)
		{			
			return SCORE_8;
		}
		else if (8192 > maxTextureSize && maxTextureSize >= 4096)
		{
			return SCORE_5;
		}
		else if(4096 > maxTextureSize && maxTextureSize >= 2048)
		{
			return SCORE_3;
		}
		return SCORE_1;
	}
	
	/// <summary>
	/// Full NPOT support scores 3, restricted support 2, and anything else 1.
	/// </summary>
	private int GetNpotSupport()
	{
		if (SystemInfo.npotSupport == NPOTSupport.Full)
		{
			return SCORE_3;
		}
		else if (SystemInfo.npotSupport == NPOTSupport.Restricted)
		{
			return SCORE_2;
		}
		return SCORE_1;
	}
	
	private int GetProcessorCount(){
		// Four or more processors score 5, otherwise 1.
		return SystemInfo.processorCount >= 4 ? SCORE_5 : SCORE_1;
	}
	
	private int GetSupportedRenderTargetCount()
	{
		// Any device reporting at least one render target scores 5.
		return SystemInfo.supportedRenderTargetCount >= 1 ? SCORE_5 : SCORE_1;
	}

	/// <summary>
	/// System memory scoring in megabytes: 8000 and up scores 8, 4000 to 7999 scores 6, 2000 to
	/// 3999 scores 5, 1500 to 1999 scores 3, 800 to 1499 scores 2, and below 800 scores 1. For
	/// example, 3072 scores 5.
	/// </summary>
	public int GetSystemMemorySize()
	{
        int memory = SystemInfo.systemMemorySize;
        if (memory >= 8000)
        {
            return SCORE_8;
        }
        else if (memory >= 4000 && memory < 8000)
        {
            return SCORE_6;
        }
        else if (memory >= 2000 && memory < 4000)
        {
            return SCORE_5;
        }
        else if (memory >= 1500 && memory < 2000)
        {
            return SCORE_3;
        }
        else if (memory >= 800 && memory < 1500)
        {
            return SCORE_2;
        }

        return SCORE_1;
	}

	/// <summary>
	/// In this and the following feature checks, a supported feature scores 3 and an unsupported
	/// one scores 1.
	/// </summary>
	private int GetSupports3DTextures()
	{
        return SystemInfo.supports3DTextures ? SCORE_3 : SCORE_1;
	}
	
	private int GetSupportsComputeShaders()
	{
        return SystemInfo.supportsComputeShaders ? SCORE_3 : SCORE_1;
	}
	
	private int GetSupportsImageEffects()
	{
        return SystemInfo.supportsImageEffects ? SCORE_3 : SCORE_1;
	}
	
	private int GetSupportsInstancing()
	{
        return SystemInfo.supportsInstancing ? SCORE_3 : SCORE_1;
	}

    private int GetSupportsRenderTextures()
	{
        return SystemInfo.supportsRenderTextures ? SCORE_3 : SCORE_1;
	}
	
	private int GetSupportsRenderToCubemap()
	{
        return SystemInfo.supportsRenderToCubemap ? SCORE_3 : SCORE_1;
	}
	
	private int GetSupportsShadows()
	{
        return SystemInfo.supportsShadows ? SCORE_3 : SCORE_1;
	}

	private int GetSupportsStencils()
	{
		// supportsStencil is an integer, so any value of 1 or more scores 3.
		return SystemInfo.supportsStencil >= 1 ? SCORE_3 : SCORE_1;
	}

	private int GetSupportsVertexPrograms()
	{
        return SystemInfo.supportsVertexPrograms ? SCORE_3 : SCORE_1;
	}

}
