/*
 * Holds up to ten serialized animation curves (position, scale and Euler angles per axis, plus
 * alpha) and samples them at a given time. Awake records the latest end time across all non-empty
 * curves as the clip length, so IsAnimFinished only gives a meaningful answer after Awake. Curves
 * assigned through the properties after Awake do not change that length. Each sampler skips null
 * or keyless curves and leaves that component at 0, or alpha at 1.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class wqCustomClip : MonoBehaviour
	{
		/// <summary>
		/// Clip length: the largest final-key time among the non-empty curves, set once in Awake.
		/// It stays 0 when every curve is null or empty.
		/// </summary>
		float maxAnimTime;

		public float MaxAnimTime
		{
			get { return maxAnimTime; }
		}

		[SerializeField]
		AnimationCurve positionX;

		public AnimationCurve PositionX
		{
			set { positionX = value; }
			get { return positionX; }
		}

		[SerializeField]
		AnimationCurve positionY;	

		public AnimationCurve PositionY
		{
			set { positionY = value; }
			get { return positionY; }
		}

		[SerializeField]
		AnimationCurve positionZ;	

		public AnimationCurve PositionZ
		{
			set { positionZ = value; }
			get { return positionZ; }
		}

		[SerializeField]
		AnimationCurve scaleX;

		public AnimationCurve ScaleX
		{
			set { scaleX = value; }
			get { return scaleX; }
		}

		[SerializeField]
		AnimationCurve scaleY;

		public AnimationCurve ScaleY
		{
			set { scaleY = value; }
			get { return scaleY; }
		}

		[SerializeField]
		AnimationCurve scaleZ;

		public AnimationCurve ScaleZ
		{
			set { scaleZ = value; }
			get { return scaleZ; }
		}

		[SerializeField]
		AnimationCurve eulerAngleX;

		public AnimationCurve EulerAngleX
		{
			set { eulerAngleX = value; }
			get { return eulerAngleX; }
		}

		[SerializeField]
		AnimationCurve eulerAngleY;

		public AnimationCurve EulerAngleY
		{
			set{ eulerAngleY = value; }
			get { return eulerAngleY; }
		}

		[SerializeField]
		AnimationCurve eulerAngleZ;

		public AnimationCurve EulerAngleZ
		{
			set { eulerAngleZ = value; }
			get { return eulerAngleZ; }
		}

		[SerializeField]
		AnimationCurve alphaValue;

		public AnimationCurve AlphaValue
		{
			set { alphaValue = value; }
			get { return alphaValue; }
		}

		void Awake()
		{
			// Unity keeps keys sorted by time, so the last key is the curve's end. For example, if
			// positionX ends at 0.5 and alphaValue at 0.8, maxAnimTime becomes 0.8. Because the
			// starting value is 0, curves that end at a negative time never lower it.
			if(positionX != null && positionX.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, positionX.keys[positionX.keys.Length - 1].time);
			}
			if(positionY != null && positionY.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, positionY.keys[positionY.keys.Length - 1].time);
			}
			if(positionZ != null && positionZ.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, positionZ.keys[positionZ.keys.Length - 1].time);
			}
			if(scaleX != null && scaleX.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, scaleX.keys[scaleX.keys.Length - 1].time);
			}
			if(scaleY != null && scaleY.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, scaleY.keys[scaleY.keys.Length - 1].time);
			}
			if(scaleZ != null && scaleZ.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, scaleZ.keys[scaleZ.keys.Length - 1].time);
			}
			if(eulerAngleX != null && eulerAngleX.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, eulerAngleX.keys[eulerAngleX.keys.Length - 1].time);
			}
			if(eulerAngleY != null && eulerAngleY.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, eulerAngleY.keys[eulerAngleY.keys.Length - 1].time);
			}
			if(eulerAngleZ != null && eulerAngleZ.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, eulerAngleZ.keys[eulerAngleZ.keys.Length - 1].time);
			}
			if(alphaValue != null && alphaValue.keys.Length > 0)
			{
				maxAnimTime = Mathf.Max(maxAnimTime, alphaValue.keys[alphaValue.keys.Length - 1].time);
			}
		}

		public Vector3 GetPosition(float animTime)
		{
			// A missing curve leaves its axis at 0, so the result works as an offset. The window
			// code adds it to a default position.
			Vector3 result = Vector3.zero;
			if(positionX != null && positionX.keys.Length > 0)
			{
				result.x = positionX.Evaluate(animTime);
			}
			if(positionY != null && positionY.keys.Length > 0)
			{
				result.y = positionY.Evaluate(animTime);
			}
			if(positionZ != null && positionZ.keys.Length > 0)
			{
				result.z = positionZ.Evaluate(animTime);
			}
			return result;
		}

		public Vector3 GetScale(float animTime)
		{
			// A missing axis yields 0, not 1. The window code adds this to its default scale, so 0
			// means the scale is unchanged.
			Vector3 result = Vector3.zero;
			if(scaleX != null && scaleX.keys.Length > 0)
			{
				result.x = scaleX.Evaluate(animTime);
			}
			if(scaleY != null && scaleY.keys.Length > 0)
			{
				result.y = scaleY.Evaluate(animTime);
			}
			if(scaleZ != null && scaleZ.keys.Length > 0)
			{
				result.z = scaleZ.Evaluate(animTime);
			}
			return result;
		}

		public Vector3 GetEulerAngles(float animTime)
		{
			Vector3 result = Vector3.zero;
			if(eulerAngleX != null && eulerAngleX.keys.Length > 0)
			{
				result.x = eulerAngleX.Evaluate(animTime);
			}
			if(eulerAngleY != null && eulerAngleY.keys.Length > 0)
			{
				result.y = eulerAngleY.Evaluate(animTime);
			}
			if(eulerAngleZ != null && eulerAngleZ.keys.Length > 0)
			{
				result.z = eulerAngleZ.Evaluate(animTime);
			}
			return result;
		}

		public float GetAlphaValue(float animTime)
		{
			if(alphaValue != null && alphaValue.keys.Length > 0)
			{
				// Evaluate can return values outside the key values when tangents overshoot, so
				// the result is clamped to 0..1. Without an alpha curve the clip stays fully
				// opaque.
				return Mathf.Clamp(alphaValue.Evaluate(animTime), 0f, 1f);
			}
			return 1f;
		}

		public bool IsAnimFinished(float animTime)
		{
			// With maxAnimTime at 0 (no usable curves), any time of 0 or more counts as finished
			// at once.
			return animTime >= maxAnimTime;
		}
	}
}
