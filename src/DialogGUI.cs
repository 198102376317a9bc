/*
 * Unity component holding three public UILabel fields, settable in the Inspector.
 */
using UnityEngine;

public class DialogGUI : MonoBehaviour {

	public UILabel uiName;
	public UILabel description;
	public UILabel Text;
}
