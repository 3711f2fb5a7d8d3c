// Stand-in for TooSimpleFramework's OutlineEx (TooSimpleFramework.UI), a text outline effect: keeps its settings, draws nothing.
using UnityEngine;

namespace TooSimpleFramework.UI
{
    public class OutlineEx : MonoBehaviour
    {
        /// <summary>
        /// When set, the outline fades with the text's alpha.
        /// </summary>
        public bool followAlpha;
    }
}
