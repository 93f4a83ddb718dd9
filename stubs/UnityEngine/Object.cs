// Stand-in for the Unity engine: objects, game objects, components and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		private string mName;
		internal bool mIsDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		private static bool IsNull(Object iObject)
		{
			return ReferenceEquals(iObject, null) || iObject.mIsDestroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object iA, Object iB)
		{
			return IsNull(iA) || IsNull(iB) ? IsNull(iA) && IsNull(iB) : ReferenceEquals(iA, iB);
		}

		public static bool operator !=(Object iA, Object iB)
		{
			return !(iA == iB);
		}

		public static implicit operator bool(Object iObject)
		{
			return !IsNull(iObject);
		}

		public override bool Equals(object iOther)
		{
			return iOther is Object ? this == (Object)iOther : iOther == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object iObject)
		{
			// Destroys at once here, so code after the call already sees the object as null; in
			// Unity, Destroy only marks the object and removes it at the end of the frame.
			DestroyImmediate(iObject);
		}

		public static void DestroyImmediate(Object iObject)
		{
			if (iObject is GameObject)
			{
				((GameObject)iObject).DestroyObject();
			}
			else if (iObject is Component && iObject)
			{
				((Component)iObject).DestroyComponent();
			}
		}

		public static Object Instantiate(Object iOriginal)
		{
			Transform aTransform = iOriginal is GameObject ? ((GameObject)iOriginal).transform : ((Component)iOriginal).transform;
			return Instantiate(iOriginal, aTransform.position, aTransform.rotation);
		}

		public static T Instantiate<T>(T iOriginal) where T : Object
		{
			return (T)Instantiate((Object)iOriginal);
		}

		// The copy has the original's tag, layer and component types, and is active.
		public static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation)
		{
			GameObject aOriginal = iOriginal is GameObject ? (GameObject)iOriginal : ((Component)iOriginal).gameObject;
			GameObject aCopy = new GameObject(aOriginal.name + "(Clone)");
			aCopy.SetActive(false);
			aCopy.tag = aOriginal.tag;
			aCopy.layer = aOriginal.layer;
			aCopy.transform.position = iPosition;
			aCopy.transform.rotation = iRotation;
			// Only the component types are copied, as new default instances; Unity's Instantiate
			// also copies their serialized field values and the whole child hierarchy.
			foreach (Component aComponent in aOriginal.mComponents.Skip(1))
			{
				aCopy.AddComponent(aComponent.GetType());
			}
			aCopy.SetActive(true);
			return iOriginal is GameObject ? aCopy : (Object)aCopy.mComponents.First(c => c.GetType() == iOriginal.GetType());
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.sWorld.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> sWorld = new List<GameObject>();
		internal readonly List<Component> mComponents = new List<Component>();
		private readonly bool mIsTemplate;
		private bool mActiveSelf = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string iName) : this(iName, false)
		{
		}

		// A template (a loaded resource) stays out of the world: it is only copied.
		internal GameObject(string iName, bool iIsTemplate)
		{
			name = iName;
			mIsTemplate = iIsTemplate;
			if (!iIsTemplate)
			{
				sWorld.Add(this);
			}
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && !mIsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool iActive)
		{
			mActiveSelf = iActive;
			if (activeInHierarchy)
			{
				foreach (Component aComponent in GetComponentsInChildren<Component>().Where(c => c.gameObject.activeInHierarchy))
				{
					aComponent.CallAwake();
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type iType)
		{
			Component aComponent = (Component)Activator.CreateInstance(iType, true);
			aComponent.mGameObject = this;
			mComponents.Add(aComponent);
			if (!mIsTemplate && activeInHierarchy)
			{
				aComponent.CallAwake();
			}
			return aComponent;
		}

		public T GetComponent<T>()
		{
			return mComponents.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			// Components on inactive children are included here; Unity's
			// GetComponentsInChildren<T>() with no argument skips those on inactive game objects.
			return mComponents.OfType<T>().Concat(transform.mChildren.ToArray().SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string iMethodName, object iValue)
		{
			// A message that no component handles is dropped silently here, where Unity's
			// SendMessage with its default options logs an error when it finds no receiver.
			foreach (MonoBehaviour aBehaviour in mComponents.OfType<MonoBehaviour>().ToArray())
			{
				aBehaviour.SendEngineMessage(iMethodName, iValue);
			}
		}

		public static GameObject FindWithTag(string iTag)
		{
			// An undefined tag just finds nothing and gives null here, where Unity's FindWithTag
			// throws for a tag missing from the tag list.
			return sWorld.FirstOrDefault(g => g.tag == iTag && g.activeInHierarchy);
		}

		// Destroying a game object destroys its children first.
		internal void DestroyObject()
		{
			if (!this)
			{
				return;
			}
			foreach (Transform aChild in transform.mChildren.ToArray())
			{
				aChild.gameObject.DestroyObject();
			}
			foreach (Component aComponent in mComponents.ToArray().Reverse())
			{
				aComponent.DestroyComponent();
			}
			mIsDestroyed = true;
			sWorld.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		private bool mIsAwake;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public T GetComponent<T>()
		{
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return mGameObject.GetComponentsInChildren<T>();
		}

		internal void CallAwake()
		{
			if (!mIsAwake && !mIsDestroyed)
			{
				mIsAwake = true;
				SendEngineMessage("Awake");
			}
		}

		internal void DestroyComponent()
		{
			if (mIsAwake)
			{
				SendEngineMessage("OnDestroy");
			}
			mIsDestroyed = true;
			if (this is Transform)
			{
				((Transform)this).parent = null;
			}
			else
			{
				mGameObject.mComponents.Remove(this);
			}
		}

		private static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();

		// A message is the method of that name that the class, or a class it derives from, declares.
		internal void SendEngineMessage(string iName, params object[] iArguments)
		{
			string aKey = GetType().FullName + "." + iName;
			MethodInfo aMethod;
			if (!sMessages.TryGetValue(aKey, out aMethod))
			{
				for (Type aType = GetType(); aMethod == null && aType != typeof(Component); aType = aType.BaseType)
				{
					aMethod = aType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == iName && m.GetParameters().Length == iArguments.Length);
				}
				sMessages[aKey] = aMethod;
			}
			if (aMethod == null)
			{
				return;
			}
			try
			{
				aMethod.Invoke(this, iArguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		internal bool mIsStarted;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			return Coroutine.Start(this, iRoutine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> mChildren = new List<Transform>();
		private Transform mParent;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		// The hierarchy moves by translation only.
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent
		{
			get { return mParent == null ? null : mParent; }
			set
			{
				Vector3 aPosition = position;
				if (mParent != null)
				{
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if (value != null)
				{
					value.mChildren.Add(this);
				}
				position = aPosition;
			}
		}
	}
}
