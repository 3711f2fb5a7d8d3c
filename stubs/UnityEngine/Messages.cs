// Stand-in for the Unity player's per-type table of per-frame messages (part of Player), found once by name with reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal enum Message
    {
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnGUI
    }

    internal sealed class MessageTable
    {
        static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

        readonly MethodInfo[] m_Methods;
        public readonly bool PerFrame;

        MessageTable(Type type)
        {
            string[] names = Enum.GetNames(typeof(Message));
            m_Methods = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                m_Methods[i] = Player.FindMessage(type, names[i], false);
                if (m_Methods[i] != null) PerFrame = true;
            }
        }

        public MethodInfo Get(Message message) { return m_Methods[(int)message]; }

        public static MessageTable For(Type type)
        {
            MessageTable table;
            if (!s_Tables.TryGetValue(type, out table))
            {
                table = new MessageTable(type);
                s_Tables[type] = table;
            }
            return table;
        }
    }
}
