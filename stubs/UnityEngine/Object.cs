// 대역(stand-in): Unity 엔진의 오브젝트 모델 — Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// 게임 스크립트가 부르는 멤버만 있다. 수명 주기와 코루틴은 Engine(Loop.cs)이 돌린다.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // Unity처럼 파괴된 오브젝트는 null과 같다.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object FindObjectOfType(Type type) { return Engine.Find(type); }

        public static Object Instantiate(Object original)
        {
            // 씬 오브젝트의 복제본: 이름만 같은 빈 GameObject (아트는 비어 있다).
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Returns a new bare GameObject with none of the original's components, even when a
            // Component is passed. Unity copies every component and returns an object of the
            // original's type.
            return new GameObject(go.name + "(Clone)");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // 모든 오브젝트는 RectTransform을 transform으로 가진다.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.ActiveChanged(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
    }

    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            // The name is copied only here, so a later rename of the GameObject is not seen. In
            // Unity, a component's name always reads its GameObject's name.
            internal set { owner = value; name = value.name; }
        }

        public Transform transform { get { return owner.transform; } }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.routine == routine && c.owner == this); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent { get; private set; }

        // 계층 변환은 없다: 월드 위치는 로컬 위치와 같다.
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public void SetParent(Transform p) { parent = p; }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
