/*
 * Shows one image at a time from a list, with previous and next buttons. Awake takes the list and
 * starts at the first image. The click handlers move the index by one and keep it in range,
 * updating which buttons show. Each Update deactivates every image and activates the one at the
 * current index.
 */
using TimeManagerEngine;
using UnityEngine;

public class UIHorisontalScroll : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer[] ArtListEn;

	private SpriteRenderer[] ArtList;

	[SerializeField]
	private tk2dSpriteButton nextSlideButton;

	[SerializeField]
	private tk2dSpriteButton preSlideButton;

	public Vector3 Center;

	public Vector3 Left;

	public Vector3 Right;

	private int IteratorCur;

	private int IteratorMAX;

	private SpriteRenderer cur;

	private SpriteRenderer next;

	private SpriteRenderer pre;

	private void Awake()
	{
		ArtList = ArtListEn;
		// Index of the last image; with one image it is 0, so both buttons are hidden from the
		// start.
		IteratorMAX = ArtList.Length - 1;
		IteratorCur = 0;
		cur = ArtList[IteratorCur];
		UpdateButtons();
	}

	private void UpdateButtons()
	{
		// Previous shows only past the first image, next only before the last.
		preSlideButton.gameObject.SetActive(IteratorCur > 0);
		nextSlideButton.gameObject.SetActive(IteratorCur < IteratorMAX);
	}

	public void OnNextButton_Clicked()
	{
		if (IteratorCur < IteratorMAX)
		{
			pre = cur;
			cur = next;
			IteratorCur++;
			UpdateButtons();
			// Reads the button state just updated, so there is no next image past the last one.
			if (nextSlideButton.gameObject.activeSelf)
			{
				next = ArtList[IteratorCur + 1];
			}
			else
			{
				next = null;
			}
		}
	}

	public void OnPreButton_Clicked()
	{
		if (IteratorCur > 0)
		{
			next = cur;
			cur = pre;
			IteratorCur--;
			UpdateButtons();
			if (preSlideButton.gameObject.activeSelf)
			{
				pre = ArtList[IteratorCur - 1];
			}
			else
			{
				pre = null;
			}
		}
	}

	public void Update()
	{
		// Runs every frame, so the image shown always follows IteratorCur, whatever is set on the
		// images elsewhere.
		foreach (SpriteRenderer spriteRenderer in ArtList)
		{
			spriteRenderer.gameObject.SetActive(false);
		}
		ArtList[IteratorCur].gameObject.SetActive(true);
	}
}
