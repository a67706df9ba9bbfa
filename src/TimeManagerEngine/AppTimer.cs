/*
 * Scales Unity's frame delta by separate game and GUI factors, both set to 1 on awake. Each frame
 * it adds the game-scaled delta to gameTime, which starts from Time.time.
 */
using UnityEngine;
using System;

namespace TimeManagerEngine
{
	public class AppTimer : wqGlobalSingletonBehaviour<AppTimer>
	{
		float _guiTimeScale, _gameTimeScale;

		public event Action<float> event_GameTimeScaleChanged;
		/// <summary>
		/// E.g. a 0.02 s frame at scale 0.5 gives 0.01.
		/// </summary>
		public float gameDTime { get { return Time.deltaTime * _gameTimeScale; } }
		public float guiDTime { get { return Time.deltaTime * _guiTimeScale; } }

		public float gameTime;

		public float guiTimeScale
		{ set { _guiTimeScale = value; } get { return _guiTimeScale; } }

		public float gameTimeScale
		{
			set
			{
				// Near-equal values are ignored, so listeners hear only real changes, and only
				// after the new value is stored.
				if (!Mathf.Approximately(_gameTimeScale, value))
				{
					_gameTimeScale = value;
					if (event_GameTimeScaleChanged != null)
					{
						event_GameTimeScaleChanged(value);
					}
				}
			}
			get { return _gameTimeScale; }
		}

		public override void DoAwake()
		{
			base.DoAwake();

			_gameTimeScale = 1f;
			_guiTimeScale = 1f;

			gameTime = Time.time;
		}

		void Update()
		{
			gameTime += gameDTime;
		}
	}

}
