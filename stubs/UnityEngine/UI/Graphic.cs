// Stand-in for the Unity engine: Graphic and its mesh (VertexHelper, UIVertex, BaseMeshEffect). The mesh is built, never drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
            m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] Coroutine m_Fade;

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }
        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        /// <summary>
        /// This stub returns the plain rect, where Unity snaps it to whole pixels on a
        /// pixel-perfect canvas.
        /// </summary>
        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); }
        public virtual void SetLayoutDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
        public virtual void SetVerticesDirty() { if (IsActive()) CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this); }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable() { LayoutRebuilder.MarkLayoutForRebuild(rectTransform); base.OnDisable(); }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender || canvas == null || rectTransform == null) return;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            // The mesh is dropped once the mesh effects have run, where Unity hands it to the
            // CanvasRenderer to draw.
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
        }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddUIVertexQuad(new[]
            {
                new UIVertex { position = new Vector3(r.xMin, r.yMin), color = c, uv0 = new Vector2(0, 0) },
                new UIVertex { position = new Vector3(r.xMin, r.yMax), color = c, uv0 = new Vector2(0, 1) },
                new UIVertex { position = new Vector3(r.xMax, r.yMax), color = c, uv0 = new Vector2(1, 1) },
                new UIVertex { position = new Vector3(r.xMax, r.yMin), color = c, uv0 = new Vector2(1, 0) },
            });
        }

        /// <summary>
        /// The point comes back unchanged here, where Unity snaps it to whole pixels on a
        /// pixel-perfect canvas.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }

        /// Fades the alpha the canvas renderer holds, as Unity's tween does, over the given seconds.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (m_Fade != null) StopCoroutine(m_Fade);
            m_Fade = null;
            CanvasRenderer cr = canvasRenderer;
            if (duration <= 0f || !gameObject.activeInHierarchy) { cr.SetAlpha(alpha); return; }
            m_Fade = StartCoroutine(Fade(cr, cr.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(CanvasRenderer cr, float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                cr.SetAlpha(Mathf.Lerp(from, to, t / duration));
                yield return null;
            }
            cr.SetAlpha(to);
            m_Fade = null;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }

        protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
