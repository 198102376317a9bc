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
		// Tag lookup finds only active objects, so the hidden rift menu is looked up among the
		// inactive ones too.
		GameObject normMenu = GameObject.FindGameObjectWithTag("normmenu");
		normMenu.SetActive(false);
		GameObject riftMenu = System.Array.Find(FindObjectsOfType<GameObject>(true), menu => menu.tag == "riftmenu");
		riftMenu.SetActive(true);

	}
}
