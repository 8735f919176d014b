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
		MinMaxCurve m_StartLifetime = 5f;
		MinMaxGradient m_StartColor = Color.white;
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
		public bool isStopped { get { return !m_Paused && !AliveSelf(); } }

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

		public bool IsAlive() { return IsAlive(true); }

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.AliveSelf())
					return true;
			return false;
		}

		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }

			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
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
			float m_ConstantMax;

			public MinMaxCurve(float constant) { m_ConstantMax = constant; }
			/// <summary>
			/// The min is dropped here; Unity keeps it as constantMin and switches the curve to
			/// two-constant mode.
			/// </summary>
			public MinMaxCurve(float min, float max) { m_ConstantMax = max; }

			public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			Color m_ColorMax;

			public MinMaxGradient(Color color) { m_ColorMax = color; }
			/// <summary>
			/// Only the max color is kept here; Unity keeps both colors, as colorMin and colorMax,
			/// in two-color mode.
			/// </summary>
			public MinMaxGradient(Color min, Color max) { m_ColorMax = max; }

			public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
