/*
 * Generic pool kept on a stack: Release runs the optional release callback and pushes the object,
 * and Get pops the most recently released object and runs the optional get callback, so the pool
 * only hands out objects previously released into it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class OBPool<T> where T : class
{
    // 用于在获取或是释放对象的时候进行特定的处理工作
    private readonly UnityAction<T> m_ActionOnGet;
    private readonly UnityAction<T> m_ActionOnRelease;

    // 栈更适合频繁的添加与移除操作
    private readonly Stack<T> m_Stack = new Stack<T>();

    public OBPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
    {
        m_ActionOnGet = actionOnGet;
        m_ActionOnRelease = actionOnRelease;
    }

    /// <summary>
    /// 池中共有的对象数量(无论是激活的还是休眠在池中的对象总和)
    /// </summary>
    public int countAll { get; private set; }

    /// <summary>
    /// 池中已了激活的对象（意味着该对象正在从池中出来即正在使用）
    /// </summary>
    public int countActive { get { return countAll - countInactive; } }

    /// <summary>
    /// 池中处于休眠状态的对象（意味着对象没有被引用即可以进入池中）
    /// </summary>
    public int countInactive { get { return m_Stack.Count; } }

    /// <summary>
    /// 从池中获取对象
    /// </summary>
    public T Get()
    {
        // Stack.Pop throws InvalidOperationException when the pool is empty; nothing here creates
        // new objects.
        T element = m_Stack.Pop();

        if(m_ActionOnGet != null )
        {
            m_ActionOnGet(element);
        }
        return element;
    }

    /// <summary>
    /// 释放对象到池中
    /// </summary>
    public void Release(T element)
    {
        //检查是否试图释放已经在池中的对象
        if(m_Stack.Count>0 && object.ReferenceEquals(m_Stack.Peek(),element))
        {
            // Only the top of the stack is compared, so this catches a repeat release of the most
            // recent object; the object is pushed regardless.
            Debug.LogError("试图销毁已经释放到池中的对象.");
        }

        //回收对象
        if(m_ActionOnRelease != null)
        {
            m_ActionOnRelease(element);
        }
        m_Stack.Push(element);
    }
}
