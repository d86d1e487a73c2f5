// Stand-in for the Unity engine: ScrollRect, which moves its content by drag, scroll, inertia and normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ScrollRect also drives scrollbars, exposes movementType, inertia, elasticity and
    /// scrollSensitivity as properties, and stops the content through
    /// IInitializePotentialDragHandler; this stub has none of these, so those settings exist only
    /// as the serialized fields.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 m_Velocity, m_PointerStartLocalCursor, m_ContentStartPosition, m_PrevPosition, m_PrevContentSize;
        /// <summary>
        /// Unity's OnDisable clears dragging and velocity, but this stub has no OnDisable, so
        /// disabling it during a drag leaves m_Dragging and m_Velocity as they were.
        /// </summary>
        [NonSerialized] bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        void ViewBounds(out Vector2 min, out Vector2 max)
        {
            Rect r = viewRect.rect;
            min = new Vector2(r.xMin, r.yMin);
            max = new Vector2(r.xMax, r.yMax);
        }

        /// The content's corners in the view's space, widened to the view's size when smaller (around the content's pivot).
        void ContentBounds(out Vector2 min, out Vector2 max)
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            min = max = viewRect.InverseTransformPoint(corners[0]);
            for (int i = 1; i < 4; i++)
            {
                Vector2 p = viewRect.InverseTransformPoint(corners[i]);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            Vector2 viewMin, viewMax;
            ViewBounds(out viewMin, out viewMax);
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = (viewMax[axis] - viewMin[axis]) - (max[axis] - min[axis]);
                if (excess <= 0) continue;
                float center = (min[axis] + max[axis]) / 2 - excess * (m_Content.pivot[axis] - 0.5f);
                min[axis] = center - (viewMax[axis] - viewMin[axis]) / 2;
                max[axis] = center + (viewMax[axis] - viewMin[axis]) / 2;
            }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            if (m_Content == null) return 0f;
            Vector2 viewMin, viewMax, min, max;
            ViewBounds(out viewMin, out viewMax);
            ContentBounds(out min, out max);
            float hidden = (max[axis] - min[axis]) - (viewMax[axis] - viewMin[axis]);
            if (hidden <= 0) return viewMin[axis] > min[axis] ? 1 : 0;
            return (viewMin[axis] - min[axis]) / hidden;
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            Vector2 viewMin, viewMax, min, max;
            ViewBounds(out viewMin, out viewMax);
            ContentBounds(out min, out max);
            float hidden = (max[axis] - min[axis]) - (viewMax[axis] - viewMin[axis]);
            Vector2 position = m_Content.anchoredPosition;
            float newPosition = position[axis] + viewMin[axis] - value * hidden - min[axis];
            if (Mathf.Abs(position[axis] - newPosition) <= 0.01f) return;
            position[axis] = newPosition;
            m_Content.anchoredPosition = position;
            m_Velocity[axis] = 0;
        }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        /// How far the content, moved by delta, must go back to cover the view.
        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 viewMin, viewMax, min, max;
            ViewBounds(out viewMin, out viewMax);
            ContentBounds(out min, out max);
            min += delta; max += delta;
            if (m_Horizontal)
            {
                if (min.x > viewMin.x) offset.x = viewMin.x - min.x;
                else if (max.x < viewMax.x) offset.x = viewMax.x - max.x;
            }
            if (m_Vertical)
            {
                if (max.y < viewMax.y) offset.y = viewMax.y - max.y;
                else if (min.y > viewMin.y) offset.y = viewMin.y - min.y;
            }
            return offset;
        }

        void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_Velocity = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor)) return;
            Vector2 position = m_ContentStartPosition + localCursor - m_PointerStartLocalCursor;
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                Rect view = viewRect.rect;
                position.x -= RubberDelta(offset.x, view.width);
                position.y -= RubberDelta(offset.y, view.height);
            }
            SetContentAnchoredPosition(position);
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            if (overStretching == 0 || viewSize == 0) return 0;
            return (1 - 1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1)) * viewSize * Mathf.Sign(overStretching);
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            Vector2 position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        /// Moves by inertia, springs back into the view, and reports a changed position.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_MovementType == MovementType.Elastic && offset[axis] != 0)
                    {
                        // Unity springs back with Mathf.SmoothDamp over its elasticity time; this
                        // stub instead moves a fixed share of the offset each frame, deltaTime
                        // times 10 capped at 1, and snaps once the offset is under one unit.
                        position[axis] += offset[axis] * (Mathf.Abs(offset[axis]) < 1f ? 1f : Mathf.Clamp01(deltaTime * 10f));
                        m_Velocity[axis] = 0;
                    }
                    else if (m_Inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, deltaTime);
                        if (Mathf.Abs(m_Velocity[axis]) < 1) m_Velocity[axis] = 0;
                        position[axis] += m_Velocity[axis] * deltaTime;
                    }
                    else m_Velocity[axis] = 0;
                }
                if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && deltaTime > 0)
                m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / deltaTime, deltaTime * 10);
            Vector2 contentSize = m_Content.rect.size;
            // Unity also fires onValueChanged when the view's bounds change; here only the
            // content's position and size are compared, so resizing the viewport alone raises
            // nothing.
            if (m_Content.anchoredPosition != m_PrevPosition || contentSize != m_PrevContentSize)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
                m_PrevPosition = m_Content.anchoredPosition;
                m_PrevContentSize = contentSize;
            }
        }
    }
}
