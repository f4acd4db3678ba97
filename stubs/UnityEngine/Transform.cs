// Stand-in for UnityEngine.Transform: a parent chain with real position, scale and z rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, scale and Euler angles with a parent link and child list, finding
    /// world points by walking up the parent chain. SetParent moves the object between a parent's
    /// children and the engine's root list, deactivating or activating it when its active state
    /// changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local, scale = Vector3.one, euler;

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 localEulerAngles { get { return euler; } set { euler = value; } }
        public Quaternion localRotation { get { return Quaternion.Euler(euler); } set { euler = value.eulerAngles; } }
        public void Rotate(Vector3 eulerAngles) { euler += eulerAngles; }

        public Vector3 position
        {
            get { return parentValue == null ? local : parentValue.TransformPoint(local); }
            set { local = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Vector3 lossyScale
        {
            get { return parentValue == null ? scale : Vector3.Scale(parentValue.lossyScale, scale); }
        }
        float worldAngle { get { return euler.z + (parentValue == null ? 0f : parentValue.worldAngle); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the z angle enters point math, so x and y rotations are stored but never turn a
            // point, unlike Unity's full 3D rotation.
            Vector3 inParent = local + Turn(Vector3.Scale(scale, p), euler.z);
            return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentValue == null ? p : parentValue.InverseTransformPoint(p);
            Vector3 v = Turn(inParent - local, -euler.z);
            return new Vector3(Divide(v.x, scale.x), Divide(v.y, scale.y), Divide(v.z, scale.z));
        }
        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
        static Vector3 Turn(Vector3 v, float degrees)
        {
            if (degrees == 0f) return v;
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            float angle = worldAngle;
            bool wasActive = gameObject.activeInHierarchy && !gameObject.isPrefab;
            if (wasActive && newParent != null && !newParent.gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
            if (parentValue != null) parentValue.children.Remove(this); else Engine.roots.Remove(this);
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.isPrefab) Engine.MarkPrefab(gameObject);
            }
            else if (!gameObject.isPrefab) Engine.roots.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                scale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
                euler.z = angle - (newParent == null ? 0f : newParent.worldAngle);
            }
            if (!wasActive && gameObject.activeInHierarchy && !gameObject.isPrefab) Engine.Activate(gameObject);
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return Siblings().IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        List<Transform> Siblings() { return parentValue != null ? parentValue.children : Engine.roots; }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
