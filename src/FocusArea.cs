/*
 * A box that follows a target's bounds: it moves only as far as needed to keep the bounds inside
 * it, and exposes its new center and that shift as velocity for a camera to follow.
 */
using UnityEngine;

class FocusArea
{
	public Vector2 center;
	public Vector2 velocity;
	float left, right;
	float top, bottom;

	
	public FocusArea(Bounds targetBounds, Vector2 size)
	{
		left = targetBounds.center.x - size.x/2;
		right = targetBounds.center.x + size.x/2;
		bottom = targetBounds.min.y;
		top = targetBounds.min.y + size.y;

		velocity = Vector2.zero;
		center = new Vector2((left+right)/2,(top+bottom)/2);
	}

	public void Update(Bounds targetBounds)
	{
		float shiftX = 0;
		// For example, with left 0 and right 4, a target spanning 4.5 to 5.5 shifts the box by
		// 1.5, to 1.5..5.5.
		if (targetBounds.min.x < left)
		{
			shiftX = targetBounds.min.x - left;
		} else if (targetBounds.max.x > right)
		{
			shiftX = targetBounds.max.x - right;
		}

		left += shiftX;
		right += shiftX;

		float shiftY = 0;
		if (targetBounds.min.y < bottom)
		{
			shiftY = targetBounds.min.y - bottom;
		} else if (targetBounds.max.y > top)
		{
			shiftY = targetBounds.max.y - top;
		}
		top += shiftY;
		bottom += shiftY;

		center = new Vector2((left+right)/2,(top+bottom)/2);
		velocity = new Vector2(shiftX,shiftY);
	}
}
