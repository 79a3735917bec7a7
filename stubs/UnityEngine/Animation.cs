// Part of the stand-in for the Unity engine (no rendering or physics): legacy Animation with blank one-second clips, and AnimationCurve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0 }

	public class Animation : Behaviour, IEnumerable
	{
		AnimationState[] states = new AnimationState[0];
		internal string playing;
		public AnimationClip clip { get; set; }

		// a state is made on demand, with a blank clip one second long
		public AnimationState this[string name]
		{
			get
			{
				var s = states.FirstOrDefault(x => x.name == name);
				if (s == null) s = Add(new AnimationClip { name = name }, name);
				return s;
			}
		}

		AnimationState Add(AnimationClip c, string name)
		{
			var s = new AnimationState { name = name, clip = c };
			states = states.Where(x => x.name != name).Concat(new[] { s }).ToArray();
			return s;
		}

		public bool Play() { if (!clip) return false; playing = clip.name; return true; }
		/// <summary>
		/// Always true, even creating a blank state for an unknown name; Unity's Play returns false
		/// when no such animation exists.
		/// </summary>
		public bool Play(string animation) { playing = this[animation].name; return true; }
		public void CrossFade(string animation) { Play(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
		public void Stop() { playing = null; }
		public void Rewind() { }
		public void AddClip(AnimationClip clip, string newName) { Add(clip, newName); }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
	}

	public class AnimationState
	{
		internal string name;
		public float speed { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; internal set; }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class AnimationClip : Object
	{
		public float length { get { return 1; } }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
	}

	public class AnimationCurve
	{
		readonly List<KeyValuePair<float, float>> keys = new List<KeyValuePair<float, float>>();

		/// <summary>
		/// A key at a time that already has one is still added here; Unity's AddKey then adds
		/// nothing and returns -1.
		/// </summary>
		public int AddKey(float time, float value)
		{
			int i = keys.FindIndex(k => k.Key > time);
			if (i < 0) i = keys.Count;
			keys.Insert(i, new KeyValuePair<float, float>(time, value));
			return i;
		}

		// linear between keys, clamped at the ends
		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0;
			if (time <= keys[0].Key) return keys[0].Value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].Key)
				{
					var a = keys[i - 1]; var b = keys[i];
					return b.Key == a.Key ? b.Value : a.Value + (b.Value - a.Value) * (time - a.Key) / (b.Key - a.Key);
				}
			return keys[keys.Count - 1].Value;
		}
	}
}
