/*
 * Plays the "MapCloudAnimation" clip forward in Open and backward in Close, and forwards a depth
 * value to the background texture.
 */
using UnityEngine;

public class UI_GameLevel_MapBackground : MonoBehaviour {
	public UITexture backgroundTexture;
	new public Animation animation;

	public int depth{ get{ return backgroundTexture.depth; } set{ backgroundTexture.depth = value; } }

	// Use this for initialization
	void Start () {
		animation = GetComponent<Animation> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Close()
	{
		// Starting at time 1 with speed -1 plays the clip from its end back to its start.
		animation ["MapCloudAnimation"].time = 1;
		animation ["MapCloudAnimation"].speed = -1;

		animation.Play ();
	}

	public void Open()
	{
		// Starting at time 0 with speed 1 plays the clip from start to end.
		animation ["MapCloudAnimation"].time = 0;
		animation ["MapCloudAnimation"].speed = 1;

		animation.Play ();
	}

}
