using UnityEngine;

/// <summary>
/// Attach it to the gameobject with Text containing component will do measuring fps and display
/// </summary>
public class FPSMeter : MonoBehaviour
{
		public UnityEngine.UI.Text txtFPSMeter;
		// Update interval - updated twice per second 
		float updateInterval = 0.5f;
        
		float accum = 0; 
		int frames = 0; 
		float timeleft;
	    // Update is called once per frame
	    void Update () {
		timeleft -= Time.deltaTime; 
		// Time.timeScale / deltaTime gives unscaled frames per second; a time scale of 0 reads as
		// 0.
		accum += Time.timeScale/Time.deltaTime; 
		++frames; 
		if ( timeleft <= 0 ) { 
			// Average over roughly half a second, e.g. 30 frames at 60 fps each shows 60.00.
			float fps = accum/frames; 
			this.txtFPSMeter.text = fps.ToString ("F2"); 
			timeleft = updateInterval; 
			accum = 0; 
			frames = 0; 
		} 
	}
}
