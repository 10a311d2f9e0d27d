using UnityEngine;
public enum CurveAutoTangentModes
{
  None,
  Smooth,
  Flatten,
  RightLinear,
  LeftLinear,
  BothLinear,
  /// <summary>
  /// Count must stay last so it equals the number of real modes.
  /// </summary>
  Count    //Always at last
}
