using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;

namespace DalmeRex
{
    public class KLBehavior : MonoBehaviour, IObserver
    {

        /// <summary>
        /// Overrides must call base.Awake, or the instance is never subscribed or registered.
        /// </summary>
        public virtual void Awake()
        {
            var temp_Trb_Attributes = GetAttributes<SubscribeAttribute>();
            if (temp_Trb_Attributes.Length != 0)
            {
                Observer.AddListener(this, temp_Trb_Attributes[0].types);
            }

            var tem_Sgl_Attributes = GetAttributes<SingletonAttribute>();
            if (tem_Sgl_Attributes.Length != 0)
            {
                Singleton.AddInstance(this);
            }
        }
        /// <summary>
        /// Overrides must call base.OnDestroy to stop receiving events.
        /// </summary>
        public virtual void OnDestroy()
        {
            Observer.RemoveListener(this);
        }

        public virtual void UniEventHandler(UniEventArgs arg)
        {

        }



        T[] GetAttributes<T>()
        {
            List<T> lst_Trb = new List<T>();
            // false skips inherited attributes, so a subclass is not registered through its base
            // class's marker.
            var temp_Attributes = GetType().GetCustomAttributes(false);
            if (temp_Attributes.Length > 0)
            {
                for (int i = 0; i < temp_Attributes.Length; i++)
                {
                    // Exact type match; attributes derived from T are not returned.
                    if (typeof(T) == temp_Attributes[i].GetType())
                    {
                        lst_Trb.Add((T)temp_Attributes[i]);
                    }
                }
            }
            return lst_Trb.ToArray();
        }

    }
}
