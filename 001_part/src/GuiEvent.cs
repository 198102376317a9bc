using UnityEngine;

public class GuiEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Switch2Rift()
	{
		// Tag lookup finds only active objects, so both menus must be active.
		GameObject normMenu = GameObject.FindGameObjectWithTag("normmenu");
		normMenu.SetActive(false);
		GameObject riftMenu = GameObject.FindGameObjectWithTag("riftmenu");
		riftMenu.SetActive(true);

	}
}
