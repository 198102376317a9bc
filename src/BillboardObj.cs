using UnityEngine;

public class BillboardObj : MonoBehaviour {

	public Camera cameraToLookAt;
	
	// Use this for initialization
	void Awake () {
		cameraToLookAt = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
	
		cameraToLookAt = Camera.main;
		
		Vector3 v = cameraToLookAt.transform.position - transform.position;
		// The target keeps this object's height, so it turns only about the vertical axis.
		v.x = v.z = 0.0f;
		transform.LookAt( cameraToLookAt.transform.position - v ); 
		transform.Rotate(90f,90f,90f);

	}
}
