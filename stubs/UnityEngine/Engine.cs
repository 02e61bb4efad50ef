// Stand-in for the rest of UnityEngine the scripts use (Time, Application, Resources, Camera,
// Animator, Rigidbody2D, colliders, sprites, particles, audio clips, GUILayout): not Unity.
// Physics and animation are the host's part: a Rigidbody2D only keeps its velocity, an Animator
// keeps what it was asked, and the host delivers contacts and animation events by SendMessage.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled seconds of the current frame.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)StandIn.time; } }
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>Where saves go; the host may point it at another folder.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "DonutShooter");

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(int index) { StandIn.LoadLevel(index); }
		public static void LoadLevel(string name) { StandIn.LoadLevel(StandIn.SceneIndex(name)); }
	}

	public static class Resources
	{
		/// <summary>Missing art: a blank, inactive placeholder object named by the path.</summary>
		public static Object Load(string path)
		{
			GameObject placeholder = new GameObject(path);
			placeholder.SetActive(false);
			return placeholder;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;

		/// <summary>The camera on the object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector3 pos = transform.position;
			return new Vector3(pos.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect, pos.y + (viewport.y - 0.5f) * 2 * orthographicSize, viewport.z);
		}
	}

	/// <summary>Keeps the state asked for, the bools and the layer weights, so they can be read back.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		/// <summary>The state last played (stand-in only: Unity shows it in the Animator window).</summary>
		public string currentState { get; private set; }

		public void Play(string stateName) { currentState = stateName; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float w) ? w : 0; }
	}

	public enum ForceMode2D { Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>An impulse changes the velocity at once (mass 1).</summary>
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	/// <summary>What the host hands to OnCollisionEnter2D.</summary>
	public class Collision2D { }

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioClip : Object { }

	/// <summary>Plays for its duration from when it is played or its object is activated.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		float startTime;

		public void Play() { startTime = Time.time; }
		public bool IsAlive() { return Time.time - startTime < duration; }
		internal override void HierarchyActive(bool active) { if (active) Play(); }
	}

	public static class GUILayout
	{
		static readonly List<string> pressed = new List<string>();

		/// <summary>The host presses the button with that label before the next frame's OnGUI (stand-in only).</summary>
		public static void Press(string text) { pressed.Add(text); }

		public static bool Button(string text) { return pressed.Remove(text); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Field type only.</summary>
	public class Text : Behaviour { }
}
