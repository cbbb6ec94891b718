// Stand-in for NGUI's UITexture: keeps the texture a caller sets; draws nothing.
using UnityEngine;

public class UITexture : UIWidget {
	public Texture mainTexture;
}
