/*
 * Every half second after being enabled, checks whether this particle system or any child is
 * alive, and once none is, deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	public bool OnlyDeactivate;
	
	void OnEnable() {
		StartCoroutine("CheckIfAlive");
	}
	
    IEnumerator CheckIfAlive ()
    {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!particleSystem.IsAlive(true)) {
				if(OnlyDeactivate) {
					gameObject.SetActive(false);
				} else {
					Destroy(gameObject);
				}
				break;
			}
		}
    }
}
