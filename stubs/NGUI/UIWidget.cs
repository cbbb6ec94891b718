// Stand-in for NGUI's UIWidget: the base of the drawn UI elements; draws nothing, only enabled (from Behaviour) is used.
using UnityEngine;

public class UIWidget : MonoBehaviour {
}
