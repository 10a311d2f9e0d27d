/// <summary>
/// Names the model, material, skeleton and animator controller to combine. The constructor takes
/// the controller name from the skeleton.
/// </summary>
public struct CombineModelParas
{
    public string ModelName;
    public string MaterialName;
    public string AnimControllerName;
    public ESkeleton m_Skeleton;
    
    public CombineModelParas(string iModel, string iMaterial, ESkeleton iSkeleton)
    {
        this.ModelName = iModel;
        this.MaterialName = iMaterial;
        this.m_Skeleton = iSkeleton;
        this.AnimControllerName = m_Skeleton.GetName();
    }
}
