// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy and positions (no
// rotation is applied to child positions; nothing here renders).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Searches direct children only, by exact name; Unity's Find also follows paths such as
        /// a/b.
        /// </summary>
        public Transform Find(string n) { return children.Find(c => c.name == n); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = world; rotation = worldRotation; }
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            // Parent scale is ignored too, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
        public void GetLocalCorners(Vector3[] corners)
        {
            // Assumes a centred pivot and takes sizeDelta as the full size; Unity uses the pivot
            // and anchors.
            float x = sizeDelta.x / 2, y = sizeDelta.y / 2;
            corners[0] = new Vector3(-x, -y, 0);
            corners[1] = new Vector3(-x, y, 0);
            corners[2] = new Vector3(x, y, 0);
            corners[3] = new Vector3(x, -y, 0);
        }
    }
}
