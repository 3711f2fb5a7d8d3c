/*
 * Unity component base that, in Awake, registers with Observer if its concrete class carries
 * SubscribeAttribute and with Singleton if it carries SingletonAttribute, and leaves Observer in
 * OnDestroy. Subclasses that override Awake or OnDestroy must call the base method to keep this
 * registration.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;

namespace DalmeRex
{
    public class KLBehavior : MonoBehaviour, IObserver
    {

        public virtual void Awake()
        {
            var subscribeAttributes = GetAttributes<SubscribeAttribute>();
            if (subscribeAttributes.Length != 0)
            {
                // Only the first match is used, which is all there can be because
                // SubscribeAttribute disallows multiples.
                Observer.AddListener(this, subscribeAttributes[0].types);
            }

            var singletonAttributes = GetAttributes<SingletonAttribute>();
            if (singletonAttributes.Length != 0)
            {
                Singleton.AddInstance(this);
            }
        }
        public virtual void OnDestroy()
        {
            Observer.RemoveListener(this);
        }

        public virtual void UniEventHandler(UniEventArgs arg)
        {

        }



        T[] GetAttributes<T>()
        {
            List<T> matches = new List<T>();
            // Passing false reads only attributes declared on the concrete class, not ones
            // inherited from base classes.
            var attributes = GetType().GetCustomAttributes(false);
            if (attributes.Length > 0)
            {
                for (int i = 0; i < attributes.Length; i++)
                {
                    // Exact type comparison, so an attribute derived from T is not counted.
                    if (typeof(T) == attributes[i].GetType())
                    {
                        matches.Add((T)attributes[i]);
                    }
                }
            }
            return matches.ToArray();
        }

    }
}
