/*
 * Reacts when the character enters a 2D trigger whose name contains "Step" by collecting stones
 * and updating shared stage state.
 */
using UnityEngine;

public class CharaMng : MonoBehaviour
{
	public GameObject StepObj;
	public bool triggerFlag;
	
	// Use this for initialization
	void Start ()
	{
		triggerFlag = true;
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.name.IndexOf("Step") != -1){
			triggerFlag = true;
			if(col.GetComponent<GmStepMng>().stoneFlag){
				col.GetComponent<GmStepMng>().StoneGetCtr();
			}
			
			if(col.GetComponent<GmStepMng>().changeFlag){
				// A change step copies its own level into the shared stage level.
				GmMng.stgLv = col.GetComponent<GmStepMng>().Lv;
			}
			// Every step entered adds one to the shared step score.
			GmMng.stepScr++;
		}
	}
	
	void OnTriggerExit2D(Collider2D col){
		if(col.name.IndexOf("Step") != -1){
			
		}
	}
}
