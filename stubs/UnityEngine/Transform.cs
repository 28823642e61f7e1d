// Stand-in for Unity's Transform (UnityEngine): parent/children and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only local position, rotation and scale are stored, and world values are derived through the
    /// parent chain. SetParent ignores the current parent, itself and its own descendants; when
    /// keeping the world pose it divides scale by the new parent's lossy scale (a zero axis gives
    /// zero), then moves the game object to the parent's scene and refreshes it. localEulerAngles
    /// returns the angles last set, wrapped into 0 to 360, until any rotation is set.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Vector3? eulerHint;

        protected Transform() { }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform)) return;
            for (Transform t = p; t is not null; t = t.parentTransform)
                if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (gameObject is null) return;
            if (p?.gameObject?.sceneData != null) gameObject.MoveToScene(p.gameObject.sceneData);
            Life.RefreshTree(gameObject);
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.name == part) { next = c; break; }
                if (next is null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }

        public Quaternion localRotation
        {
            get => localRot;
            set { localRot = value; eulerHint = null; }
        }

        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 localEulerAngles
        {
            get => eulerHint ?? localRot.eulerAngles;
            set
            {
                localRot = Quaternion.Euler(value);
                eulerHint = new Vector3(Quaternion.Wrap(value.x), Quaternion.Wrap(value.y), Quaternion.Wrap(value.z));
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRot * Quaternion.AngleAxis(angle, axis);

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // Index-based, as Unity's: children removed during the loop shift the ones after them.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }
}
