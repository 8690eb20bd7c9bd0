/*
 * Static event bus that keeps one combined delegate for each EGameEvent, with callbacks of zero to
 * four arguments. AddListener checks that the handler has the same delegate type as any handlers
 * already stored, then combines it in. RemoveListener checks that the event exists and the type
 * matches, subtracts the handler and drops the entry once no handlers remain. Broadcast invokes
 * the stored delegate with its arguments and silently skips events that have no entry. Cleanup
 * removes every event that has not been marked permanent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class EventCenter
{
    /// <summary>
    /// Values are null only for a moment, between OnListenerAdding adding a key and the combine
    /// that follows, or after a removal and before OnListenerRemoved deletes the emptied entry.
    /// </summary>
    public static Dictionary<EGameEvent, Delegate> mEventTable = new Dictionary<EGameEvent, Delegate>();
    /// <summary>
    /// Duplicates are allowed; marking the same event twice has the same effect on Cleanup as
    /// marking it once.
    /// </summary>
    public static List<EGameEvent> mPermanentMessages = new List<EGameEvent>();



    //标记永久性的事件类型
    public static void MarkAsPermanent(EGameEvent eventType) {
        mPermanentMessages.Add(eventType);
    }





    //清除消息
    public static void Cleanup() {
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while it is being enumerated makes the enumerator throw InvalidOperationException.
        List<EGameEvent> eGameEventList = new List<EGameEvent>();

        using (var t_Iterator = mEventTable.GetEnumerator()) {
            while (t_Iterator.MoveNext()) { //循环事件表
                bool _IsMatch = false;
                foreach (var _EventName in mPermanentMessages) { //循环永久消息集合，
                    //如果事件表中的事件在永久消息集合中，就不清除它
                    if (t_Iterator.Current.Key == _EventName) {
                        _IsMatch = true;
                        break;
                    }
                }

                if (!_IsMatch) {
                    eGameEventList.Add(t_Iterator.Current.Key);
                }
            }
        }

        foreach (var _EventName in eGameEventList) { //清除事件表委托（代理）
            mEventTable.Remove(_EventName);
        }
    }


    //打印事件表
    public static void PrintEventTable() {
        Debug.Log("\t\t\t===PrintEventTable ===");
        using (var t_Iterator = mEventTable.GetEnumerator()) {
            while (t_Iterator.MoveNext()) {
                Debug.Log("\t\t\t" + t_Iterator.Current.Key + "\t\t" + t_Iterator.Current.Value);
            }
        }


        Debug.Log("\n");
    }


    //添加监听者时的处理
    public static void OnListenerAdding(EGameEvent eventType, Delegate listenerBeingAdded) {
        // A null entry is enough, because combining null with a handler yields that handler.
        if (!mEventTable.ContainsKey(eventType)) { //如果事件表中没有该事件，就添加事件和空委托到事件表中
            mEventTable.Add(eventType, null);
        }

        Delegate d = mEventTable[eventType]; //获取事件表中该事件对应的委托
        // For example, if an event already holds a Callback and AddListener<int> is called for it,
        // the Callback<int> type differs and ListenerException is thrown. The stored handlers stay
        // unchanged.
        if (d != null && d.GetType() != listenerBeingAdded.GetType()) { //如果事件表中的委托不为空，且要添加的委托类型和事件表中的委托不一致，则抛出异常
            throw new ListenerException(string.Format("试图为事件类型{0}添加具有不一致签名的侦听器。 当前侦听器的类型为{1}，添加的侦听器的类型为{2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    //删除监听者时的处理
    public static void OnListenerRemoving(EGameEvent eventType, Delegate listenerBeingRemoved) {
        // Removing from an event that has no entry throws rather than being ignored.
        if (mEventTable.ContainsKey(eventType)) { //如果事件表中有该事件
            Delegate d = mEventTable[eventType]; //获取事件表中该事件对应的委托

            if (d == null) { //如果事件表中的委托为空，则抛出异常，表示尝试删除委托，而事件表中的该事件对应的委托为空
                throw new ListenerException(string.Format("尝试移除侦听器的事件类型为“{0}”，但当前侦听器为空.", eventType));
            }
            if (d.GetType() != listenerBeingRemoved.GetType()) { //如果要删除的委托和事件表中的委托类型不一致，则抛出异常
                throw new ListenerException(string.Format("尝试移除事件类型为{0}的签名不一致的侦听器。 当前侦听器的类型为{1}，正在删除的侦听器的类型为{2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
            }
        } else { //如果事件表中没有该事件，抛出异常，表示尝试删除委托，而事件表中没有该事件
            throw new ListenerException(string.Format("试图删除类型为“{0}”的侦听器，但Messenger并不知道此事件类型.", eventType));
        }
    }

    //删除监听者后
    public static void OnListenerRemoved(EGameEvent eventType) {
        // Runs only after a subtraction, so the key is present. The entry disappears when its last
        // handler is removed.
        if (mEventTable[eventType] == null) { //如果事件表中该事件的委托为空，则从事件表中移除该事件
            mEventTable.Remove(eventType);
        }
    }



    //广播时
    public static void OnBroadcasting(EGameEvent eventType) {
    }

    /// <summary>
    /// Only builds the exception; the Broadcast methods throw it.
    /// </summary>
    public static BroadcastException CreateBroadcastSignatureException(EGameEvent eventType) {
        return new BroadcastException(string.Format("广播消息“{0} “，但听众与广播者有不同的签名。", eventType));
    }

    //添加监听者
    //根据消息类型，添加处理者
    //这里有5种处理
    public static void AddListener(EGameEvent eventType, Callback handler) {
        OnListenerAdding(eventType, handler);
        // + appends to the invocation list, so adding the same handler twice makes it run twice
        // per broadcast.
        mEventTable[eventType] = (Callback)mEventTable[eventType] + handler;
    }

    public static void AddListener<T>(EGameEvent eventType, Callback<T> handler) {
        OnListenerAdding(eventType, handler);
        mEventTable[eventType] = (Callback<T>)mEventTable[eventType] + handler;
    }

    public static void AddListener<T, U>(EGameEvent eventType, Callback<T, U> handler) {
        OnListenerAdding(eventType, handler);
        mEventTable[eventType] = (Callback<T, U>)mEventTable[eventType] + handler;
    }

    public static void AddListener<T, U, V>(EGameEvent eventType, Callback<T, U, V> handler) {
        OnListenerAdding(eventType, handler);
        mEventTable[eventType] = (Callback<T, U, V>)mEventTable[eventType] + handler;
    }

    public static void AddListener<T, U, V, X>(EGameEvent eventType, Callback<T, U, V, X> handler) {
        OnListenerAdding(eventType, handler);
        mEventTable[eventType] = (Callback<T, U, V, X>)mEventTable[eventType] + handler;
    }

    //删除监听者
    public static void RemoveListener(EGameEvent eventType, Callback handler) {
        OnListenerRemoving(eventType, handler);

        // - removes the last occurrence of the handler; subtracting a handler that is not in the
        // list leaves the delegate unchanged and does not throw.
        mEventTable[eventType] = (Callback)mEventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T>(EGameEvent eventType, Callback<T> handler) {
        OnListenerRemoving(eventType, handler);

        mEventTable[eventType] = (Callback<T>)mEventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T, U>(EGameEvent eventType, Callback<T, U> handler) {
        OnListenerRemoving(eventType, handler);

        mEventTable[eventType] = (Callback<T, U>)mEventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T, U, V>(EGameEvent eventType, Callback<T, U, V> handler) {
        OnListenerRemoving(eventType, handler);

        mEventTable[eventType] = (Callback<T, U, V>)mEventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    public static void RemoveListener<T, U, V, X>(EGameEvent eventType, Callback<T, U, V, X> handler) {
        OnListenerRemoving(eventType, handler);

        mEventTable[eventType] = (Callback<T, U, V, X>)mEventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    //广播
    public static void Broadcast(EGameEvent eventType) {
        OnBroadcasting(eventType);

        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d)) {
            // as yields null when the stored delegate has another type, and that case ends in the
            // exception below.
            Callback callback = d as Callback;

            if (callback != null) {
                // Handlers run in the order they were added, and an exception from one stops the
                // handlers after it.
                callback();
            } else {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    /// <summary>
    /// The type arguments must match the listener's exactly: Broadcast(e, 5) infers int, so it
    /// throws if the listeners are Callback&lt;long&gt;.
    /// </summary>
    public static void Broadcast<T>(EGameEvent eventType, T arg1) {
        OnBroadcasting(eventType);

        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d)) {
            Callback<T> callback = d as Callback<T>;

            if (callback != null) {
                callback(arg1);
            } else {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    public static void Broadcast<T, U>(EGameEvent eventType, T arg1, U arg2) {
        OnBroadcasting(eventType);

        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d)) {
            Callback<T, U> callback = d as Callback<T, U>;

            if (callback != null) {
                callback(arg1, arg2);
            } else {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    public static void Broadcast<T, U, V>(EGameEvent eventType, T arg1, U arg2, V arg3) {
        OnBroadcasting(eventType);

        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d)) {
            Callback<T, U, V> callback = d as Callback<T, U, V>;

            if (callback != null) {
                callback(arg1, arg2, arg3);
            } else {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    public static void Broadcast<T, U, V, X>(EGameEvent eventType, T arg1, U arg2, V arg3, X arg4) {
        OnBroadcasting(eventType);

        Delegate d;
        if (mEventTable.TryGetValue(eventType, out d)) {
            Callback<T, U, V, X> callback = d as Callback<T, U, V, X>;

            if (callback != null) {
                callback(arg1, arg2, arg3, arg4);
            } else {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    public class BroadcastException : Exception {
        public BroadcastException(string msg)
            : base(msg) {
        }
    }

    public class ListenerException : Exception {
        public ListenerException(string msg)
            : base(msg) {
        }
    }
}
