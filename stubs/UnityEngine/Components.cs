// Stand-in for Unity's built-in components (colliders, Rigidbody, CharacterController, navigation,
// Animator, ParticleSystem, Camera, Renderer) and textures: not Unity, written from what this
// game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	// Every collider is a sphere round its object's position.
	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual float Radius { get { return 0.5f; } }
	}
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// A box counts as a sphere of half its largest side, unlike Unity, which tests the box's
		/// own shape.
		/// </summary>
		internal override float Radius { get { return Math.Max(size.x, Math.Max(size.y, size.z)) / 2; } }
	}
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
		/// <summary>
		/// Moves by the whole motion with no collision or slope check, unlike Unity, which stops at
		/// colliders.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	// Walks in a straight line on the ground plane toward its destination.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public bool isStopped = true;
		public bool SetDestination(Vector3 target) { destination = target; isStopped = false; return true; }
		public void Stop() { isStopped = true; }
		internal void Step(float dt)
		{
			Vector3 d = destination - transform.position;
			d.y = 0;
			if (enabled && !isStopped) transform.position += d.magnitude <= speed * dt ? d : d.normalized * (speed * dt);
		}
	}
	public class NavMeshObstacle : Behaviour { }

	// States named in the controller, each current while all its bool parameters are true.
	public class RuntimeAnimatorController : Object
	{
		public string defaultState = "Base Layer.Idle";
		public string[][] states = new string[0][];
	}
	public struct AnimatorStateInfo
	{
		public int nameHash;
	}
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
		public string state;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		/// <summary>
		/// The trigger stays true like a bool, unlike Unity, which resets a trigger once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		/// <summary>
		/// layerIndex is ignored in this stub, unlike Unity, which reports the state of the given
		/// layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = StringToHash(state ?? "") }; }
		// Once a frame, after Update.
		internal void Evaluate()
		{
			string[] s = runtimeAnimatorController.states.FirstOrDefault(st => st.Skip(1).All(GetBool));
			state = s != null ? s[0] : runtimeAnimatorController.defaultState;
		}
	}

	// Alive while playing; one that does not loop stops by itself after its duration.
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 1;
		public bool enableEmission = true;
		double playedAt = -1;
		public bool isPlaying { get { return playedAt >= 0 && (loop || Engine.Now - playedAt < duration); } }
		public void Play(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.playedAt = Engine.Now; }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.playedAt = -1; }
		public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(ps => ps.isPlaying); }
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		// The camera tagged MainCamera.
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; } }
		public static Camera mainCamera { get { return main; } }
		// A pinhole camera; screen y counts from the bottom.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(Screen.width / 2f + p.x / p.z * f, Screen.height / 2f + p.y / p.z * f, p.z);
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public void SetTextureScale(string name, Vector2 scale) { scales[name] = scale; }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : new Vector2(1, 1); }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public override string ToString()
		{
			return "mainTexture " + (mainTexture ? mainTexture.ToString() : "none") + string.Concat(scales.Keys.Select(k => ", " + k + " scale " + scales[k] + " offset " + GetTextureOffset(k)));
		}
	}

	public enum TextureFormat { RGBA32 = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public override string ToString() { return (name + " " + width + "x" + height).Trim(); }
	}

	public class Texture2D : Texture
	{
		readonly IntPtr pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = Marshal.AllocHGlobal(Math.Max(1, width * height * 4));
		}
		/// <summary>
		/// Does nothing here, unlike Unity, where Apply uploads changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
		// The pixel buffer, in place of a graphics API's texture.
		public IntPtr GetNativeTexturePtr() { return pixels; }
	}
}
