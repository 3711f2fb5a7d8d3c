// Stand-in for the Unity player's Java side (com.unity3d.player.UnityPlayer): its activity, and UnitySendMessage delivering native messages to a GameObject by name on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace NativeSdk
{
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        private static readonly List<string[]> pending = new List<string[]>();

        static UnityPlayer()
        {
            Player.FrameUpdate += DeliverMessages;
        }

        /// <summary>Queues a message for method of the GameObject so named, as the device does.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            pending.Add(new string[] { gameObjectName, methodName, message });
        }

        // A new start of the app: what the last one had not yet delivered is gone with it.
        internal static void ClearMessages()
        {
            pending.Clear();
        }

        private static void DeliverMessages()
        {
            if (pending.Count == 0)
            {
                return;
            }
            string[][] messages = pending.ToArray();
            pending.Clear();
            foreach (string[] msg in messages)
            {
                // As on the device, a message for an object that is not there is dropped.
                GameObject receiver = GameObject.Find(msg[0]);
                if (receiver != null)
                {
                    receiver.SendMessage(msg[1], msg[2]);
                }
            }
        }
    }
}
