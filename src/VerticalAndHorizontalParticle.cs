using UnityEngine;

/// <summary>
/// On the row and column blast effect: its length in lattices.
/// </summary>
public class VerticalAndHorizontalParticle : MonoBehaviour {
	public float scale = 1f;
}
