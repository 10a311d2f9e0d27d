/*
 * Plain holder for camera distance, look target, rotation, angle and view values, with no
 * behaviour.
 */
using Pathfinding;
using UnityEngine;
using Pathfinding.RVO;
using System.Xml.Serialization;

public class WanPathCalculateData {
    public float m_CameraCurrentDistance;
    public Transform m_LookTarget;
    public float m_CameraRotation;
    public float m_CameraAngle;
    public float m_CameraView;
}
