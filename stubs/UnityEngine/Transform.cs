// Stand-in for the Unity engine: a transform with a parent; children follow it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform up_;

        public Transform parent
        {
            get => up_;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                up_?.children.Remove(this);
                up_ = value;
                up_?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale plays no part in position here, unlike Unity, which also applies the
            // parent's scale to localPosition.
            get => up_ == null ? localPosition : up_.position + up_.rotation * localPosition;
            set => localPosition = up_ == null ? value : Quaternion.Inverse(up_.rotation) * (value - up_.position);
        }

        public Quaternion rotation
        {
            get => up_ == null ? localRotation : up_.rotation * localRotation;
            set => localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
