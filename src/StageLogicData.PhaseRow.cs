/*
 * One stage-logic row per phase. It holds the scene, lighting and camera setup, music, start
 * message and effect, and the requirement codes and parameters for success, failure, continuation
 * and branching, with the branch targets that follow.
 */
using UnityEngine;

public class StageLogicData
{
    public ushort Id;
    public ushort sceneId; //主场景ID
    public ushort plantId; //plant variable

    public ushort phase;
    public byte LightMap;
    public byte cameraAngle;
    public ushort cameraRotation;
    public byte cameraDistance;
    public byte WideAngel;
    public ushort music;
    public ushort musicOfBoss;
    public uint MessageOfStart; //Dialogue , events, tips
    public ushort Animation;
    public ushort PhaseEffect;
    public uint PhaseParaOne;
    public uint PhaseParaTwo;
    public byte PhaseRequirement;
    public byte SucceussRequirement;
    public ushort SuccessParameter;
    public byte FailRequirement;
    public ushort FailParameter;
    public byte ContinueRequirement;
    public ushort ContinueParameter;
    public byte BranchRequirement;
    public ushort BranceParameter;
    public ushort SuccessBranch;
    public ushort FailBranch;
    public ushort AcomplishSign;
}
