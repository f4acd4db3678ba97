using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class RandomSetUITexture : MonoBehaviour {
	public Texture2D[] textures;
	UITexture uiTexture;
	// Use this for initialization
	void Start () {
		uiTexture = GetComponent<UITexture>();
		// Int Random.Range excludes Length, so the index fits; empty arrays throw.
		uiTexture.mainTexture = textures[Random.Range(0, textures.Length)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
