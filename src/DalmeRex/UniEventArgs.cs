/*
 * Read-only event payload holding the sending component, the event type and optional content,
 * which the two-argument constructor leaves null.
 */
using DalmeRex;
namespace DalmeRex
{
    public class UniEventArgs
    {
        public readonly UnityEngine.Component sender;
        public readonly UniEventType eventType;
        public readonly object content;

        public UniEventArgs(UnityEngine.Component SENDER, UniEventType EVENTTYPE)
        {
            this.sender = SENDER;
            this.eventType = EVENTTYPE;
        }

        public UniEventArgs(UnityEngine.Component SENDER, UniEventType EVENTTYPE, object CONTENT)
            : this(SENDER, EVENTTYPE)
        {
            content = CONTENT;
        }
    }

}
