/*
 * Keeps a decoration's placement in an ObjectInit and reveals it with a scale pulse, a sparkle
 * sound and particles. Awake builds that record from the default transform under this object,
 * InitializeNewDecoration hides a new object and moves it to the stored pose, and
 * PlayParticleEffect later shows it.
 */
using UnityEngine;

[System.Serializable]
public class DecorationControl : MonoBehaviour {
	public ObjectInit initObject;
	public Transform defaultTransform;
	public Transform decoParticles;
	
	public virtual void Awake () {
		if (defaultTransform) {
			initObject = new ObjectInit(defaultTransform, defaultTransform.position, defaultTransform.rotation, gameObject.transform);
		} else {
			Debug.LogError("error");
		}
		
		((ScaleEffect) GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5f, 1.2f);
	}
	
	public virtual void InitializeNewDecoration(GameObject go) {
		initObject = new ObjectInit(defaultTransform, defaultTransform.position, defaultTransform.rotation, gameObject.transform);
		initObject.initPos = initObject.initTransform.position; // don't forget this one, otherwise it would move unexpectedly
		// Swapped only after the position is saved, so PlayParticleEffect later enables the new
		// object's renderer.
		initObject.initTransform = go.transform;

		((MeshRenderer) go.GetComponent(typeof(MeshRenderer))).enabled = false;
		
		go.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		go.transform.position = initObject.initPos;
		go.transform.rotation = initObject.initRot;
		go.transform.parent = initObject.initParent;
	}
	
	public virtual void PlayParticleEffect() {
		int waitTime = 0;
		((MeshRenderer) initObject.initTransform.GetComponent(typeof(MeshRenderer))).enabled = true;

		// The renderer is shown regardless, but effects play only while this object is active and
		// the front curtains are open.
		if (gameObject.active && EnvControl.instance.FrontCurtainsOpen()) {
			((ScaleEffect) GetComponent(typeof(ScaleEffect))).PlayScaleUpDown();
			
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("sparkles_alt1", false, waitTime));
			((ParticleSystem) decoParticles.GetComponent(typeof(ParticleSystem))).Play();
		}
	}
	
	public virtual void Main () {
	}
}
