/*
 * Contract for objects that are notified when they enter or leave the view.
 */
using UnityEngine;

public interface IOptimize
{
    void InView();      // 对象在视野中

    void OutView();    // 对象脱离视野
}
