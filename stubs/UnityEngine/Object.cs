// Stands in for the Unity engine: objects, components, transforms, messages and coroutines, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class Object {
    public string name;

    // Copies an object with its children and components; fields that point inside the original point at the copy.
    public static Object Instantiate(Object original) {
      var map = new Dictionary<Object, Object>();
      // The copy keeps the original's name, and the cast admits only a GameObject, unlike Unity,
      // which appends "(Clone)" to the name and also copies components and other objects.
      var copy = CopyTree((GameObject)original, null, map);
      foreach (var component in map.Values.OfType<Component>())
        for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
          foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            if (field.GetValue(component) is Object target && map.TryGetValue(target, out var moved)) field.SetValue(component, moved);
      foreach (var go in map.Values.OfType<GameObject>())
        if (go.activeInHierarchy) go.Send("OnEnable", null);
      return copy;
    }

    static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
      var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
      map[original] = copy;
      map[original.transform] = copy.transform;
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.localScale = original.transform.localScale;
      copy.transform.rotation = original.transform.rotation;
      copy.transform.Attach(parent);
      foreach (var component in original.components) {
        var clone = (Component)component.MemberwiseClone();
        if (clone is MonoBehaviour behaviour) behaviour.started = false;
        copy.components.Add(clone);
        map[component] = clone;
      }
      foreach (Transform child in original.transform) CopyTree(child.gameObject, copy.transform, map);
      return copy;
    }

    public static void Destroy(Object obj, float t = 0) {
      // The cast means only a GameObject can be destroyed here, unlike Unity, whose Destroy also
      // removes a single component.
      Host.destroys.Add(((GameObject)obj, Time.time + t));
    }
  }

  public class GameObject : Object {
    public string tag = "Untagged";
    internal bool active = true;
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }

    public GameObject(string name) {
      this.name = name;
      transform = new Transform { gameObject = this };
      Host.scene.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) {
      if (value == active) return;
      // Turning an object off sends no OnDisable in this stub, unlike Unity, which calls OnDisable
      // on its components.
      active = value;
      if (value && activeInHierarchy) Send("OnEnable", null);
      else Host.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
    }

    public T AddComponent<T>() where T : Component, new() {
      var component = new T { gameObject = this };
      components.Add(component);
      return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    static IEnumerable<GameObject> Active => Host.scene.Where(go => go.activeInHierarchy);
    public static GameObject Find(string name) => Active.FirstOrDefault(go => go.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(go => go.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(go => go.tag == tag).ToArray();

    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
      Report(Send(methodName, value), methodName, options);
    }

    public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
      var chain = new List<GameObject>();
      for (var t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
      bool received = false;
      foreach (var go in chain) received |= go.Send(methodName, value);
      Report(received, methodName, options);
    }

    static void Report(bool received, string methodName, SendMessageOptions options) {
      if (!received && options == SendMessageOptions.RequireReceiver)
        Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
    }

    // Calls every method of that name on each component, when this object is active.
    internal bool Send(string methodName, object value) {
      if (!activeInHierarchy) return false;
      bool received = false;
      foreach (var component in components.ToArray())
        foreach (var method in Methods(component.GetType(), methodName)) {
          received = true;
          Invoke(component, method, value);
        }
      return received;
    }

    static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

    internal static MethodInfo[] Methods(Type type, string name) {
      if (!methods.TryGetValue((type, name), out var found))
        methods[(type, name)] = found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
          .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
      return found;
    }

    // A method without parameters is called without the value; a missing value takes the parameter's default;
    // a number is converted to the parameter's number type.
    internal static object Invoke(object target, MethodInfo method, object value) {
      var parameters = method.GetParameters();
      object[] args = null;
      if (parameters.Length == 1) {
        var p = parameters[0];
        args = new[] { value == null ? (p.HasDefaultValue ? p.DefaultValue : null)
          : p.ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p.ParameterType) };
      }
      try {
        return method.Invoke(target, args);
      } catch (TargetInvocationException e) {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
      gameObject.SendMessage(methodName, value, options);
    public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
    public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
      gameObject.SendMessageUpwards(methodName, value, options);
  }

  public class MonoBehaviour : Component {
    internal bool started;

    public static void print(object message) => Debug.Log(message);

    // Runs at once to the first yield; null resumes next frame, WaitForSeconds after its seconds.
    public void StartCoroutine(IEnumerator routine) {
      var r = new Host.Routine { owner = this, body = routine };
      if (Host.Advance(r)) Host.routines.Add(r);
    }

    public void StartCoroutine(string methodName, object value = null) =>
      StartCoroutine((IEnumerator)GameObject.Invoke(this, GameObject.Methods(GetType(), methodName)[0], value));
  }

  public class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  // A child follows its parent: its position is the parent's plus its own offset.
  public class Transform : Component, IEnumerable {
    internal Vector3 localPosition;
    Transform parentTransform;
    readonly List<Transform> children = new List<Transform>();
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation;

    public Vector3 position {
      // Parent rotation and scale play no part here, unlike Unity, where each parent rotates and
      // scales the local position.
      get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
      set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    public Transform parent {
      get => parentTransform;
      set { var keep = position; Attach(value); position = keep; }
    }

    internal void Attach(Transform newParent) {
      parentTransform?.children.Remove(this);
      parentTransform = newParent;
      newParent?.children.Add(this);
    }

    public Vector3 eulerAngles {
      get => new Vector3(0, 0, (rotation.angle % 360 + 360) % 360);
      set => rotation = Quaternion.AngleAxis(value.z, Vector3.forward);
    }

    public void Translate(Vector3 translation) => position = position + rotation * translation;

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
  }
}
