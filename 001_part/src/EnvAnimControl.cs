using UnityEngine;
using System.Collections;

/// <summary>
/// Env animation is externalized so that the model does not depend on graphics
/// </summary>

[System.Serializable]
public class EnvAnimControl : MonoBehaviour 
{
	public Transform gymBackTransform; 
	public Transform gymDumbellTransform;
	public Transform gymMachineTransform;
	
	public Transform officeBackTransform;
	public Transform officeDeskTransform;
	public Transform officeTvTransform;
	public Transform officeChairTransform;
	
	int step;
	
	public EnvAnimControl()
	{

	}
	
	public virtual void  Update()
	{
		if (Input.GetKeyDown (KeyCode.Space))
			StartCoroutine(runEnvAnimation());
	}
	
	/// <summary>
	/// Each call plays the current step and then advances it, cycling 0, 1, 2, 0: bring the gym in,
	/// swap the gym for the office, send the office out.
	/// </summary>
	public virtual  System.Collections.IEnumerator runEnvAnimation()
	{
		switch (step) {
			case 0:
			officeBackTransform.renderer.enabled = false;
			officeDeskTransform.renderer.enabled = false;
			officeTvTransform.renderer.enabled = false;
			officeChairTransform.renderer.enabled = false;
			
			
			gymBackTransform.renderer.enabled = true;
			gymDumbellTransform.renderer.enabled = true;
			gymMachineTransform.renderer.enabled = true;
			gymBackTransform.animation.Play ("back_in");
			
			// The backdrop starts first and the props follow 0.25 s later, so they enter over it.
			yield return new WaitForSeconds(0.25f);
			gymDumbellTransform.animation.Play ("gym_dumbells_in");
			gymMachineTransform.animation.Play ("gym_machine_in");
		break;
			
			case 1:
			gymBackTransform.animation.Play ("back_out");
			gymDumbellTransform.animation.Play ("gym_dumbells_out");
			gymMachineTransform.animation.Play ("gym_machine_out");
			
			// Renderers stay on until the out clips have had 0.5 s to play; hiding them first
			// would cut the clips off.
			yield return new WaitForSeconds(0.5f);
			gymBackTransform.renderer.enabled = false;
			gymDumbellTransform.renderer.enabled = false;
			gymMachineTransform.renderer.enabled = false;
			
			officeBackTransform.renderer.enabled = true;
			officeDeskTransform.renderer.enabled = true;
			officeTvTransform.renderer.enabled = true;
			officeChairTransform.renderer.enabled = true;
			
			officeBackTransform.animation.Play ("back_in");
			
			yield return new WaitForSeconds(0.25f);
			officeDeskTransform.animation.Play ("desk_in");
			officeChairTransform.animation.Play ("chair_in");
			
			yield return new WaitForSeconds(0.25f);
			officeTvTransform.animation.Play ("tv_in");
		break;
		
		case 2:
			officeBackTransform.animation.Play ("back_out");
			officeDeskTransform.animation.Play ("desk_out");
			officeTvTransform.animation.Play ("tv_out");
			officeChairTransform.animation.Play ("chair_out");
		break;
		}
		
		// step advances only after the last wait, so a press during the waits starts the same case
		// again.
		if (step > 1) 
			step = 0;
		else
			step ++;
		
	}
	
	public virtual void  Main()
	{
	}
}
