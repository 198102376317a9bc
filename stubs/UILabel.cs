// Stand-in for NGUI's UILabel: the scripts only hold labels and call none of their members.
public class UILabel : UnityEngine.MonoBehaviour {
}
