/*
 * Drives the character's head. The face plane's texture follows a named expression, and the hat
 * and mask planes are retextured to match the facing that expression implies. Accessories are
 * built from the five materials of an item's MaterialsHandler. They are applied through UseHat and
 * UseMask, which record the accessory and then call SetFacialExpression. Removal applies an
 * accessory whose five textures are all defaultAlphaTexture. Awake finds the three planes, Start
 * records the face's starting color, and two coroutines fade that color to black and back.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HeadController : MonoBehaviour
{
	public GameObject headOB;
	/// <summary>
	/// SetFacialExpression searches these by name without stopping early, so when names repeat, the
	/// last matching entry wins.
	/// </summary>
	public FExpression[] expressions;
	public string currentExpression;
	private string facingDirection;
	private GameObject headPlane;
	/// <summary>
	/// A snapshot of the face material color, taken in Start. FadeToDefaultColor fades back to it.
	/// </summary>
	private Color headDefaultColor;
	public WAccesory[] hats;
	public WAccesory[] masks;
	private GameObject hatPlane;
	private GameObject maskPlane;
	/// <summary>
	/// Null means no hat or mask is set, and SetFacialExpression then leaves that plane's texture
	/// alone.
	/// </summary>
	private WAccesory currentHat;
	private WAccesory currentMask;
	public Vector3 hatOffset;
	public Vector3 maskOffset;
	public Transform newItemParticles;
	public Texture2D defaultAlphaTexture;
	/// <summary>
	/// Replaces the mask texture for the "glass_bump" expression while the Controller reports
	/// depressed mode.
	/// </summary>
	public Texture2D screenBumpTexture;

	public HeadController()
	{
		facingDirection = string.Empty;
	}

	public virtual void Awake()
	{
		// Face is looked up by name across the scene, while Hat and WHead/Mask must be children of
		// this object. Awake runs before Start, which reads the face material.
		headPlane = GameObject.Find("Face");
		hatPlane = transform.Find("Hat").gameObject;
		maskPlane = transform.Find("WHead/Mask").gameObject;
	}

	public virtual void SetHatPosition(Vector3 v3, Quaternion rot)
	{
		// The offset is added in world space to the caller's position, and the rotation is copied
		// as given.
		hatPlane.transform.position = v3 + hatOffset;
		hatPlane.transform.rotation = rot;
	}

	public virtual void SetMaskPosition(Vector3 v3, Quaternion rot)
	{
		maskPlane.transform.position = v3 + maskOffset;
		maskPlane.transform.rotation = rot;
	}

	public virtual void SetMaskPosition()
	{
	}

	public virtual void Start()
	{
		currentExpression = "idle";
		headDefaultColor = headPlane.renderer.material.color;
	}

	public virtual void ImplementMask(GameObject go)
	{
		if (go != null)
		{
			MaterialsHandler materialsHandler = (MaterialsHandler)go.GetComponent(typeof(MaterialsHandler));
			if (materialsHandler != null)
			{
				// The material order 0, 2, 1, 4, 3 fills the front, right, left, up-right and
				// up-left slots, so the right-facing texture comes from material 2. The id is 0,
				// the same as the accessory RemoveMask builds.
				WAccesory mask = new WAccesory(0, string.Empty, (Texture2D)materialsHandler.GetMaterial(0).mainTexture, (Texture2D)materialsHandler.GetMaterial(2).mainTexture, (Texture2D)materialsHandler.GetMaterial(1).mainTexture, (Texture2D)materialsHandler.GetMaterial(4).mainTexture, (Texture2D)materialsHandler.GetMaterial(3).mainTexture);
				StartCoroutine_Auto(UseMask(mask));
				Controller.instance.PlayStoredAudioClip();
			}
		}
	}

	public virtual void ImplementMask(GameObject go, int itemID, string itemName)
	{
		// A missing or destroyed object removes the mask instead of equipping one.
		if (go)
		{
			MaterialsHandler materialsHandler = (MaterialsHandler)go.GetComponent(typeof(MaterialsHandler));
			WAccesory mask = new WAccesory(itemID, string.Empty, (Texture2D)materialsHandler.GetMaterial(0).mainTexture, (Texture2D)materialsHandler.GetMaterial(2).mainTexture, (Texture2D)materialsHandler.GetMaterial(1).mainTexture, (Texture2D)materialsHandler.GetMaterial(4).mainTexture, (Texture2D)materialsHandler.GetMaterial(3).mainTexture);
			StartCoroutine_Auto(UseMask(mask));
			StatesManager.instance.RunFeedbackState("wink", StatesManager.instance.idle);
			Controller.instance.PlayStoredAudioClip();
		}
		else
		{
			RemoveMask();
		}
	}

	public virtual void ImplementHat(GameObject go)
	{
		if (go != null)
		{
			WAccesory hat;
			MaterialsHandler materialsHandler = (MaterialsHandler)go.GetComponent(typeof(MaterialsHandler));
			if (materialsHandler != null)
			{
				hat = new WAccesory(0, string.Empty, (Texture2D)materialsHandler.GetMaterial(0).mainTexture, (Texture2D)materialsHandler.GetMaterial(2).mainTexture, (Texture2D)materialsHandler.GetMaterial(1).mainTexture, (Texture2D)materialsHandler.GetMaterial(4).mainTexture, (Texture2D)materialsHandler.GetMaterial(3).mainTexture);
				StartCoroutine_Auto(UseHat(hat));
			}
			// The item's sound plays even when the item has no MaterialsHandler and no hat was
			// applied.
			AudioHolder audioHolder = go.GetComponent(typeof(AudioHolder)) as AudioHolder;
			if (audioHolder)
			{
				audioHolder.PlayRandomClip();
			}
		}
	}

	public virtual void ImplementHat(GameObject go, int itemID, string itemName)
	{
		if (go)
		{
			MaterialsHandler materialsHandler = (MaterialsHandler)go.GetComponent(typeof(MaterialsHandler));
			WAccesory hat = new WAccesory(itemID, string.Empty, (Texture2D)materialsHandler.GetMaterial(0).mainTexture, (Texture2D)materialsHandler.GetMaterial(2).mainTexture, (Texture2D)materialsHandler.GetMaterial(1).mainTexture, (Texture2D)materialsHandler.GetMaterial(4).mainTexture, (Texture2D)materialsHandler.GetMaterial(3).mainTexture);
			StartCoroutine_Auto(UseHat(hat));
			StatesManager.instance.RunFeedbackState("wink", StatesManager.instance.idle);
			AudioHolder audioHolder = go.GetComponent(typeof(AudioHolder)) as AudioHolder;
			if (audioHolder)
			{
				audioHolder.PlayRandomClip();
			}
		}
		else
		{
			RemoveHat();
		}
	}

	public virtual void RemoveMask()
	{
		// currentMask is not cleared here. The transparent accessory becomes the current mask,
		// with id 0.
		StartCoroutine_Auto(UseMask(new WAccesory(0, string.Empty, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture)));
	}

	public virtual void RemoveMask(int itemID)
	{
		if (currentMask != null && itemID == currentMask.id)
		{
			StartCoroutine_Auto(UseMask(new WAccesory(0, string.Empty, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture)));
		}
	}

	public virtual void RemoveHat()
	{
		// UseHat's body runs when it is called to build this argument, so the plane is already
		// transparent when currentHat becomes null. After that, SetFacialExpression no longer
		// touches the hat plane.
		StartCoroutine_Auto(UseHat(new WAccesory(0, string.Empty, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture)));
		currentHat = null;
	}

	public virtual void RemoveHat(int itemID)
	{
		// Removes the hat only when the id matches. Hats equipped through the one-argument
		// ImplementHat carry id 0.
		if (currentHat != null && itemID == currentHat.id)
		{
			StartCoroutine_Auto(UseHat(new WAccesory(0, string.Empty, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture, defaultAlphaTexture)));
			currentHat = null;
		}
	}

	/// <summary>
	/// Not an iterator, so everything runs at call time and the empty enumerator only satisfies
	/// StartCoroutine. The hat is recorded before SetFacialExpression runs, so the current
	/// expression picks its facing texture at once.
	/// </summary>
	public virtual IEnumerator UseHat(WAccesory hat)
	{
		currentHat = hat;
		hatPlane.renderer.enabled = true;
		((ParticleSystem)newItemParticles.GetComponent(typeof(ParticleSystem))).Play();
		// The sparkle sound plays only while the front curtains are open. The particles play
		// either way.
		if (EnvControl.instance.FrontCurtainsOpen())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("sparkles_alt1", false, 0));
		}
		SetFacialExpression(currentExpression);
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void PlayNewItemParticles()
	{
		((ParticleSystem)newItemParticles.GetComponent(typeof(ParticleSystem))).Play();
		if (EnvControl.instance.FrontCurtainsOpen())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("sparkles_alt1", false, 0));
		}
	}

	public virtual IEnumerator UseMask(WAccesory mask)
	{
		currentMask = mask;
		maskPlane.renderer.enabled = true;
		((ParticleSystem)newItemParticles.GetComponent(typeof(ParticleSystem))).Play();
		if (EnvControl.instance.FrontCurtainsOpen())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("sparkles_alt1", false, 0));
		}
		SetFacialExpression(currentExpression);
		return UnityRuntimeServices.EmptyEnumerator;
	}

	/// <summary>
	/// Records the name without retexturing anything. The next UseHat, UseMask or
	/// SetFacialExpression call applies it.
	/// </summary>
	public virtual void ChangeFacialExpression(string newExp)
	{
		currentExpression = newExp;
	}

	public virtual void SetFacialExpression(string exp)
	{
		currentExpression = exp;
		// Stands for the request until an entry matches, so an unknown name still picks the
		// accessories' textures below by its name.
		FExpression lastReqExp = new FExpression(exp, null, null, false);
		FExpression[] array = expressions;
		for (int i = 0; i < array.Length; i++)
		{
			FExpression fExpression = array[i];
			if (fExpression.name == exp)
			{
				if (fExpression.animateScale)
				{
					headOB.animation.Play("head_scale");
				}
				headPlane.renderer.material.mainTexture = fExpression.texture;
				lastReqExp = fExpression;
			}
		}
		// Facing is mirrored: right-facing names take texLeft and left-facing names take texRight.
		// Winks and looking up left take texUpRight, looking up right takes texUpleft, and any
		// other name takes texFront. For example, "happy_right" shows texLeft, which came from
		// material 1.
		if (!RuntimeServices.EqualityOperator(currentHat, null))
		{
			Texture2D hatTexture = currentHat.texFront;
			if (!(lastReqExp.name == "walkRight") && !(lastReqExp.name == "happy_right"))
			{
				if (lastReqExp.name == "walkLeft" || lastReqExp.name == "happy_left")
				{
					hatTexture = currentHat.texRight;
				}
				else if (lastReqExp.name == "wink_1" || lastReqExp.name == "wink_2" || lastReqExp.name == "front_lookingup_left_1" || lastReqExp.name == "front_lookingup_left_2")
				{
					hatTexture = currentHat.texUpRight;
				}
				else if (lastReqExp.name == "front_lookingup_right_1" || lastReqExp.name == "front_lookingup_right_2")
				{
					hatTexture = currentHat.texUpleft;
				}
			}
			else
			{
				hatTexture = currentHat.texLeft;
			}
			hatPlane.renderer.material.mainTexture = hatTexture;
		}
		if (!RuntimeServices.EqualityOperator(currentMask, null))
		{
			Texture2D maskTexture = currentMask.texFront;
			if (!(lastReqExp.name == "walkRight") && !(lastReqExp.name == "happy_right"))
			{
				if (lastReqExp.name == "walkLeft" || lastReqExp.name == "happy_left")
				{
					maskTexture = currentMask.texRight;
				}
				else if (lastReqExp.name == "wink_1" || lastReqExp.name == "wink_2" || lastReqExp.name == "front_lookingup_left_1" || lastReqExp.name == "front_lookingup_left_2")
				{
					maskTexture = currentMask.texUpRight;
				}
				else if (lastReqExp.name == "front_lookingup_right_1" || lastReqExp.name == "front_lookingup_right_2")
				{
					maskTexture = currentMask.texUpleft;
				}
				else if (lastReqExp.name == "glass_bump" && Controller.instance.IsDepressed())
				{
					// Reached only when no facing rule above matched, and it applies to the mask
					// only.
					maskTexture = screenBumpTexture;
				}
			}
			else
			{
				maskTexture = currentMask.texLeft;
			}
			maskPlane.renderer.material.mainTexture = maskTexture;
		}
	}

	public virtual void FadeToBlack()
	{
		// Started by name so that FadeToDefaultColor can stop it by the same name.
		StartCoroutine("FadeToBlackCoroutine");
	}

	private IEnumerator FadeToBlackCoroutine()
	{
		Color currentColor = headPlane.renderer.material.color;
		while (currentColor != Color.black)
		{
			// Each frame covers deltaTime times 2 of the remaining distance, about 3% at 60 frames
			// per second. The color nears black quickly at first and then slowly, and the loop
			// ends once Color's equality operator reports black.
			currentColor = Color.Lerp(currentColor, Color.black, Time.deltaTime * 2);
			headPlane.renderer.material.color = currentColor;
			yield return null;
		}
	}

	public virtual IEnumerator FadeToDefaultColor()
	{
		// Stops any running fade to black first, so the two loops don't set the color against each
		// other. Callers must run this through StartCoroutine.
		StopCoroutine("FadeToBlackCoroutine");
		Color currentColor = headPlane.renderer.material.color;
		while (currentColor != headDefaultColor)
		{
			// Same approach as the fade to black, at the faster rate of five times deltaTime.
			currentColor = Color.Lerp(currentColor, headDefaultColor, Time.deltaTime * 5);
			headPlane.renderer.material.color = currentColor;
			yield return null;
		}
	}

	public virtual string GetCurrentExpression()
	{
		return currentExpression;
	}
}
