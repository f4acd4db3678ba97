/*
 * Sets the render queue on this renderer's shared material when it wakes, in edit mode too, so
 * every object sharing that material is affected; runOnlyOnce disables the component in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{		
		public bool runOnlyOnce;
		public int curQueue;
		public int renderQueue = 3000;
		// Use this for initialization
		void Awake ()
		{
				SetQueue (renderQueue);
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (runOnlyOnce && Application.isPlaying) {
						this.enabled = false; 
				}
		}
	
		public void SetQueue (int queue)
		{
				if (GetComponent<Renderer> () != null && GetComponent<Renderer>().sharedMaterial != null) {
						GetComponent<Renderer> ().sharedMaterial.renderQueue = queue; 
				} 
		}
}
