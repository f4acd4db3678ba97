using UnityEngine;

/// <summary>
/// A visual effect: Play shows it from the start and it removes itself after lifeTime.
/// </summary>
public class ItemEffect : MonoBehaviour {

	public float lifeTime = 1f;

	public void Play()
	{
		gameObject.SetActive(true);
		ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < particleSystems.Length; i ++)
		{
			particleSystems[i].Clear();
			particleSystems[i].Play();
		}
		Animation effectAnimation = GetComponent<Animation>();
		if(effectAnimation != null)
			effectAnimation.Play();
		Destroy(gameObject, lifeTime);
	}

	/// <summary>
	/// size scales the effect, e.g. (2,3) for the wider blast of two line props.
	/// </summary>
	public void Play(Vector2 size)
	{
		transform.localScale = new Vector3(size.x, size.y, 1f);
		Play();
	}
}
