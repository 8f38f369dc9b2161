/*
 * Turns on five mesh groups one at a time after the scene starts: the first after 3 seconds, then
 * one every 5 seconds, so the last appears at 23 seconds.
 */
using UnityEngine;
using System.Collections;

public class MeshOptimizeControl : MonoBehaviour {
	
	public GameObject meshGroud1;
	public GameObject meshGroud2;
	public GameObject meshGroud3;
	public GameObject meshGroud4;
	public GameObject meshGroud5;
	
	void Start () { 
		StartCoroutine(ActivateMeshes());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator ActivateMeshes(){
		
		// The waits add up: 3 + 5 + 5 + 5 + 5 = 23 seconds until meshGroud5 is active.
		yield return new WaitForSeconds(3f);
		meshGroud1.SetActive(true);
		yield return new WaitForSeconds(5f);
		meshGroud2.SetActive(true);
		yield return new WaitForSeconds(5f);
		meshGroud3.SetActive(true);
		yield return new WaitForSeconds(5f);
		meshGroud4.SetActive(true);
		yield return new WaitForSeconds(5f);
		meshGroud5.SetActive(true);
		
		
	}
}
