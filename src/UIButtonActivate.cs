/*
 * On click, calls the method named by actionMethod on every script attached to target, if target
 * is set.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;

	public string actionMethod;

	public bool state = true;

	private void OnClick()
	{
		if (target != null)
		{
			target.SendMessage(actionMethod);
		}
	}
}
