using UnityEngine;

/// <summary>
/// item在拖拽时的每一帧更新的回调函数
/// <param name="dataIndex">如果是以dataIndex为基准移动，那么这个值代表了会试图移动到的dataIndex(这个值也只有这种情况才有意义)</param>
/// <param name="lineIndex">会试图移动到的lineIndex</param>
/// <param name="itemIndex">会试图移动到的itemIndex</param>
/// <param name="itemPosition">会试图移动到的position</param>
/// <returns>是否接收这个新的位置，为true那么移动到对应的行列，为false优先移动到最近的行列，而不会执行设置，如果是以dataIndex为基准的移动就不用理会第四个参数，position是以行列为基准的移动就不用理会第二个和第三个参数</returns>
/// </summary>
public delegate bool DragItemUpdateProc(int dataIndex, int lineIndex, int itemIndex, Vector3 itemPosition);
