/*
 * Describes a placed plant as a list of objects. Each object has a kind, phase, parameter, model
 * name, position in hundredths, rotation, scale and template collider size. The constructor only
 * reserves list capacity; the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantData
{
    public uint Id;
    public List<PlantObjectData> objects;

    public PlantData(uint plantId, int objectsCount)
    {
        Id = plantId;
        objects = new List<PlantObjectData>(objectsCount);
    }
}

public class PlantObjectData
{
    public EPlantObject kind;
    public int phase;
    public int parameter;
    public string model = string.Empty;
    public HEVector3 position = HEVector3.zero;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 scale = Vector3.one;
    //基本範本模型上碰撞器的大小
    public Vector3 collider = Vector3.zero;
}
