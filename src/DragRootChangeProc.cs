using UnityEngine;

/// <summary>
/// 每次拖拽改变了排列顺序都会调用
/// <param name="dataIndex">拖拽的dataIndex，和放到的位置(注：这个函数保证lineIndex和itemIndex是在数据的范围内的，而dataIndex有可能超出范围并代表了一个无效的位置)</param>
/// <param name="lineIndex">拖拽放到的lineIndex</param>
/// <param name="itemIndex">拖拽放到的itemIndex</param>
/// </summary>
public delegate void DragRootChangeProc(int dataIndex, int lineIndex, int itemIndex);
