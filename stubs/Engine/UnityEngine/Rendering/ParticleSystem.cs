// Stand-in for UnityEngine.ParticleSystem and its modules: settings kept as state, no particles. Playing follows the
// clock (scaled time): a system emits for main.duration (forever when looping) and stays alive main.startLifetime
// longer; Stop ends the emission. Module structs write through to their system, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1,
	}

	public sealed class ParticleSystem : Component
	{
		// main
		float m_Duration = 5f;
		bool m_Loop = true;
		bool m_PlayOnAwake = true;
		MinMaxCurve m_StartLifetime = 5f;
		MinMaxCurve m_StartSpeed = 5f;
		MinMaxCurve m_StartSize = 1f;
		MinMaxGradient m_StartColor = Color.white;
		int m_MaxParticles = 1000;
		// emission
		bool m_EmissionEnabled = true;
		MinMaxCurve m_RateOverTime = 10f;
		// shape
		bool m_ShapeEnabled = true;
		float m_ShapeRadius = 1f;
		float m_ShapeArc = 360f;
		// color by speed
		bool m_ColorBySpeedEnabled;
		MinMaxGradient m_ColorBySpeed = Color.white;

		// play state: times on the scaled clock; m_StopTime < 0 while emitting
		bool m_Played;
		bool m_Paused;
		float m_PlayTime;
		float m_StopTime = -1f;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public ColorBySpeedModule colorBySpeed { get { return new ColorBySpeedModule(this); } }

		float EmitEnd()
		{
			if (m_StopTime >= 0f)
				return m_StopTime;
			return m_Loop ? float.PositiveInfinity : m_PlayTime + m_Duration;
		}

		bool AliveSelf()
		{
			if (!m_Played)
				return false;
			if (m_Paused)
				return true;
			return Time.time < EmitEnd() + m_StartLifetime.constantMax;
		}

		public bool isEmitting { get { return m_Played && !m_Paused && Time.time < EmitEnd(); } }
		public bool isPlaying { get { return m_Played && !m_Paused && AliveSelf(); } }
		public bool isPaused { get { return m_Played && m_Paused; } }
		public bool isStopped { get { return !m_Paused && !AliveSelf(); } }
		public int particleCount { get { return 0; } }
		public float time { get { return m_Played ? Time.time - m_PlayTime : 0f; } }

		List<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren)
				return new List<ParticleSystem> { this };
			return new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps.m_Paused)
				{
					ps.m_Paused = false;
					continue;
				}
				if (ps.isEmitting)
					continue;
				ps.m_Played = true;
				ps.m_PlayTime = Time.time;
				ps.m_StopTime = -1f;
			}
		}

		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (!ps.m_Played)
					continue;
				ps.m_Paused = false;
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
					ps.m_Played = false;
				else if (ps.isEmitting)
					ps.m_StopTime = Time.time;
			}
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.isPlaying)
					ps.m_Paused = true;
		}

		public void Clear() { Clear(true); }

		// Removes the particles: a system that has stopped emitting is then dead.
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.m_Played && !ps.isEmitting)
					ps.m_Played = false;
		}

		public bool IsAlive() { return IsAlive(true); }

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.AliveSelf())
					return true;
			return false;
		}

		public void Emit(int count) { }

		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }

			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
			public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem m_System;
			internal ShapeModule(ParticleSystem system) { m_System = system; }

			public bool enabled { get { return m_System.m_ShapeEnabled; } set { m_System.m_ShapeEnabled = value; } }
			public float radius { get { return m_System.m_ShapeRadius; } set { m_System.m_ShapeRadius = value; } }
			public float arc { get { return m_System.m_ShapeArc; } set { m_System.m_ShapeArc = value; } }
		}

		public struct ColorBySpeedModule
		{
			readonly ParticleSystem m_System;
			internal ColorBySpeedModule(ParticleSystem system) { m_System = system; }

			public bool enabled { get { return m_System.m_ColorBySpeedEnabled; } set { m_System.m_ColorBySpeedEnabled = value; } }
			public MinMaxGradient color { get { return m_System.m_ColorBySpeed; } set { m_System.m_ColorBySpeed = value; } }
		}

		public struct MinMaxCurve
		{
			float m_ConstantMin;
			float m_ConstantMax;

			public MinMaxCurve(float constant) { m_ConstantMin = constant; m_ConstantMax = constant; }
			public MinMaxCurve(float min, float max) { m_ConstantMin = min; m_ConstantMax = max; }

			public float constant { get { return m_ConstantMax; } set { m_ConstantMin = value; m_ConstantMax = value; } }
			public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
			public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			Color m_ColorMin;
			Color m_ColorMax;

			public MinMaxGradient(Color color) { m_ColorMin = color; m_ColorMax = color; }
			public MinMaxGradient(Color min, Color max) { m_ColorMin = min; m_ColorMax = max; }

			public Color color { get { return m_ColorMax; } set { m_ColorMin = value; m_ColorMax = value; } }
			public Color colorMin { get { return m_ColorMin; } set { m_ColorMin = value; } }
			public Color colorMax { get { return m_ColorMax; } set { m_ColorMax = value; } }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
