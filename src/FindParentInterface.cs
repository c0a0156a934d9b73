/*
 * Walks every ancestor of a transform, nearest first, and hands each component that implements the
 * handler type T to the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public static class FindParentInterface
{
    /// <summary>
    /// 親にいるEventSystem系のコンポーネントに対してコールバックを行う
    /// </summary>
    public static void DoParentEventSystemHandler<T>(this Transform self, Action<T> action) where T : IEventSystemHandler
    {
        // The loop starts at the parent, so components on self itself are never visited.
        for (Transform t = self.transform.parent; t != null; t = t.parent) {
            foreach (var c in t.GetComponents<Component>()) {
                if (c is T) {
                    action((T)(IEventSystemHandler)c);
                }
            }
        }
    }
}
