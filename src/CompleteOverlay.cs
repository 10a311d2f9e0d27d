/*
 * An asset that holds a shader and the textures to use with it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CompleteOverlay : ScriptableObject
{
    public Shader shader;
    public Texture[] usetexture;
}
