/*
 * Keeps, per red-dot kind id, a list of observers and notifies them on request. Adding ignores
 * null and duplicates and creates the kind's list on first use. Removing drops the kind's entry
 * once its list is empty. SendMessage calls UpdateData with the kind on each observer, skipping
 * destroyed Unity objects and pruning them after the loop.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 注册红点显示状态
/// </summary>
public class RedDotController : Singleton<RedDotController>, IRedDotSubject
{
    /// <summary>
    /// Keys are int kinds; the ERedDotInfo overloads cast and forward, so enum and raw-int callers
    /// share the same entries.
    /// </summary>
    private Dictionary<int, List<IRedDotObserver>> m_ObserverDictionary = new Dictionary<int, List<IRedDotObserver>>();
    /// <summary>
    /// Scratch list reused by every SendMessage call and cleared at its end.
    /// </summary>
    private List<IRedDotObserver> m_NullObserverList = new List<IRedDotObserver>();

    public void AddObserver(IRedDotObserver iObserver, ERedDotInfo iObserveKind)
    {
        AddObserver(iObserver, (int)iObserveKind);
    }

    public void AddObserver(IRedDotObserver iObserver, int iObserveKind)
    {
        if (iObserver == null)
        {
            return;
        }
        List<IRedDotObserver> _ObserverList;
        if (!m_ObserverDictionary.TryGetValue(iObserveKind, out _ObserverList))
        {
            _ObserverList = new List<IRedDotObserver>();
            m_ObserverDictionary.Add(iObserveKind, _ObserverList);
        }
        if (!_ObserverList.Contains(iObserver))
        {
            _ObserverList.Add(iObserver);
        }
    }

    public void RemoveObserver(IRedDotObserver iObserver, ERedDotInfo iObserveKind)
    {
        RemoveObserver(iObserver, (int)iObserveKind);
    }

    public void RemoveObserver(IRedDotObserver iObserver, int iObserveKind)
    {
        if (iObserver == null)
        {
            return;
        }
        List<IRedDotObserver> _ObserverList;
        if (m_ObserverDictionary.TryGetValue(iObserveKind, out _ObserverList) && _ObserverList != null)
        {
            _ObserverList.Remove(iObserver);
            if (_ObserverList.Count <= 0)
            {
                m_ObserverDictionary.Remove(iObserveKind);
            }
        }
    }

    public void SendMessage(ERedDotInfo iObserveKind)
    {
        SendMessage((int)iObserveKind);
    }

    public void SendMessage(int iObserveKind)
    {
        List<IRedDotObserver> _ObserverList;
        if (m_ObserverDictionary.TryGetValue(iObserveKind, out _ObserverList) && _ObserverList != null)
        {
            for (int i = 0; i < _ObserverList.Count; i++)
            {
                // Unity's overloaded == reports a destroyed object as null even though the
                // reference is non-null. Such observers are collected rather than removed here,
                // since removing inside this index loop would skip the next entry.
                if (_ObserverList[i] is UnityEngine.Object && _ObserverList[i] as UnityEngine.Object == null)
                {
                    m_NullObserverList.Add(_ObserverList[i]);
                    continue;
                }
                _ObserverList[i].UpdateData(iObserveKind);
            }
        }

        for (int i = 0; i < m_NullObserverList.Count; i++)
        {
            _ObserverList.Remove(m_NullObserverList[i]);
            // Once the list empties, the kind's entry is dropped, so later sends for it find
            // nothing.
            if (_ObserverList.Count <= 0)
            {
                m_ObserverDictionary.Remove(iObserveKind);
            }
        }
        m_NullObserverList.Clear();
    }
}
