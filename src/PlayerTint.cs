/*
 * Each frame reads the Player property named by input through reflection and blends from toward to
 * by its absolute value, setting both the material colour and _TintColor.
 */
using UnityEngine;
using System.Reflection;

public class PlayerTint : MonoBehaviour {
	public Player player;
    public Player.PlayerProperty input;
	public Color from = Color.gray, to = Color.gray;

    PropertyInfo prop;
    Material mat;

    void Awake()
    {
		string propName = input.ToString ();
        // The enum member's name must match a public Player property exactly; the lookup happens
        // once here.
        prop = typeof(Player).GetProperty(propName);
        mat = renderer.material;
    }

    void Update()
    {
        object value = prop.GetValue(player, null);

        // AFAIK since all of the properties are float, this should be fine...
        float propf = Mathf.Abs((float)value);
		Color c;
		c = new Color();

		// Mathf.Lerp clamps its weight to 0 through 1, so any value above 1 gives exactly to.
		c.r = Mathf.Lerp (from.r, to.r, propf);
		c.g = Mathf.Lerp (from.g, to.g, propf);
		c.b = Mathf.Lerp (from.b, to.b, propf);
		c.a = Mathf.Lerp (from.a, to.a, propf);

		mat.color = c;
		mat.SetColor("_TintColor", c);
    }
}
