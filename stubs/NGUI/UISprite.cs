// Stand-in for NGUI's UISprite: keeps the name of the atlas sprite a caller sets; draws nothing.
public class UISprite : UIWidget {
	public string spriteName;
}
