// Stand-in for Unity's UnityEngine.UI.ScrollRect (no renderer): drags move the content inside the view's bounds, and the normalized positions place it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // No inertia or elastic overshoot: the content stops where the drag leaves it, kept inside its bounds.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Moves the content by the pointer's travel in the view's space during a drag, with
        /// CalculateOffset keeping it inside the view; nothing runs each frame, so content placed
        /// outside its bounds by other code, or by a normalized position outside 0 to 1, stays
        /// there, where Unity's LateUpdate would pull it back.
        /// </summary>
        RectTransform m_Content;
        RectTransform m_Viewport;
        bool m_Horizontal = true;
        bool m_Vertical = true;
        bool m_Dragging;
        Vector2 m_PointerStartLocalCursor;
        Vector2 m_ContentStartPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        // The view's rect and the content's rect in the view's space; content smaller than the view
        // counts as the view's size, placed by its pivot.
        void GetBounds(out Vector2 viewMin, out Vector2 viewSize, out Vector2 contentMin, out Vector2 contentSize)
        {
            RectTransform view = viewRect;
            Rect vr = view.rect;
            viewMin = vr.position;
            viewSize = vr.size;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = view.InverseTransformPoint(corners[0]);
            Vector2 max = min;
            for (int i = 1; i < 4; i++)
            {
                Vector2 c = view.InverseTransformPoint(corners[i]);
                min = new Vector2(Mathf.Min(min.x, c.x), Mathf.Min(min.y, c.y));
                max = new Vector2(Mathf.Max(max.x, c.x), Mathf.Max(max.y, c.y));
            }
            contentMin = min;
            contentSize = max - min;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = viewSize[axis] - contentSize[axis];
                if (excess > 0f)
                {
                    contentMin[axis] -= excess * m_Content.pivot[axis];
                    contentSize[axis] = viewSize[axis];
                }
            }
        }

        float GetNormalizedPosition(int axis)
        {
            if (m_Content == null) { return 0f; }
            Vector2 viewMin, viewSize, contentMin, contentSize;
            GetBounds(out viewMin, out viewSize, out contentMin, out contentSize);
            if (contentSize[axis] <= viewSize[axis])
            {
                return viewMin[axis] > contentMin[axis] ? 1f : 0f;
            }
            return (viewMin[axis] - contentMin[axis]) / (contentSize[axis] - viewSize[axis]);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) { return; }
            Vector2 viewMin, viewSize, contentMin, contentSize;
            GetBounds(out viewMin, out viewSize, out contentMin, out contentSize);
            float hiddenLength = contentSize[axis] - viewSize[axis];
            float newMin = viewMin[axis] - value * hiddenLength;
            Vector2 position = m_Content.anchoredPosition;
            float newPosition = position[axis] + newMin - contentMin[axis];
            if (Mathf.Abs(position[axis] - newPosition) > 0.01f)
            {
                position[axis] = newPosition;
                m_Content.anchoredPosition = position;
            }
        }

        // How far the content, moved by delta, must shift back to lie inside the view.
        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 viewMin, viewSize, contentMin, contentSize;
            GetBounds(out viewMin, out viewSize, out contentMin, out contentSize);
            Vector2 offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !m_Horizontal : !m_Vertical) { continue; }
                float min = contentMin[axis] + delta[axis];
                float minOffset = viewMin[axis] - min;
                float maxOffset = viewMin[axis] + viewSize[axis] - (min + contentSize[axis]);
                if (minOffset < -0.001f) { offset[axis] = minOffset; }
                else if (maxOffset > 0.001f) { offset[axis] = maxOffset; }
            }
            return offset;
        }

        // Pointer positions are taken as world points, so only their travel matters.
        Vector2 LocalCursor(PointerEventData eventData)
        {
            return viewRect.InverseTransformPoint(eventData.position);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) { return; }
            m_PointerStartLocalCursor = LocalCursor(eventData);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) { return; }
            Vector2 current = m_Content.anchoredPosition;
            Vector2 position = m_ContentStartPosition + (LocalCursor(eventData) - m_PointerStartLocalCursor);
            position += CalculateOffset(position - current);
            if (!m_Horizontal) { position.x = current.x; }
            if (!m_Vertical) { position.y = current.y; }
            if (position != current)
            {
                m_Content.anchoredPosition = position;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) { return; }
            m_Dragging = false;
        }
    }
}
