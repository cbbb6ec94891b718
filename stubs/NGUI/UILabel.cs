// Stand-in for NGUI's UILabel: keeps the text a caller sets; draws nothing.
public class UILabel : UIWidget {
	public string text;
}
