/*
 * Plays a sprite-sheet animation by scaling the texture to one cell of a countX by countY grid. It
 * then steps the offset one cell every scrollSpeed seconds, row by row, wrapping back to the first
 * cell.
 */
using UnityEngine;

public class UVAnimationScript : MonoBehaviour
{

	private float time;
	private float offsetX;
	private float offsetY;
	private Vector2 singleTexSize;

	public float scrollSpeed = 5f;
	public int countX = 4;
	public int countY = 4;

	// Use this for initialization
	void Start ()
	{
		singleTexSize = new Vector2 (1.0f / countX, 1.0f / countY);
		GetComponent<Renderer>().material.mainTextureScale = singleTexSize;
	}

	// Update is called once per frame
	void Update ()
	{
		// scrollSpeed is the number of seconds between frames, so larger values animate more
		// slowly.
		if (Time.time - time > scrollSpeed) {
			time = Time.time;

			offsetX += 1.0f / countX;
			if (offsetX > (1 - 1.0f / countX)) {
				offsetX = 0;
				offsetY += 1.0f / countY;
			}
			if (offsetY > (1 - 1.0f / countY)) {
				offsetX = 0;
				offsetY = 0;
			}
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2 (offsetX, offsetY));
		}
	}
}
