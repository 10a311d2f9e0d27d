using UnityEngine;

/// <summary>
/// 拖拽初始化完成的event
/// </summary>
public delegate void DragItemControllerInitEnd(GameObject[,] items);
