/*
 * Window that plays its "Show" clip when showing starts and its "Hide" clip once showing finishes.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class LoadingPanel : wqWindowCustomClip
	{
		[SerializeField]
		private Animation m_Animation;


		private bool m_Show;
		private bool m_Hide;


		protected override void OnStartShow()
		{
			m_Animation.Play("Show");
		}

		protected override void OnFinishShow()
		{
			m_Animation.Play("Hide");
		}
	}
}
