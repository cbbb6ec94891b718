// Stand-in for NGUI's UILabel: keeps the text a caller sets, an empty text for none; draws nothing.
public class UILabel : UIWidget {
	string mText = string.Empty;

	public string text {
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
