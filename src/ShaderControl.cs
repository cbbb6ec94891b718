/*
 * Sets three line shader floats on this renderer's material at start, using the red preset.
 */
using UnityEngine;

public class ShaderControl : MonoBehaviour
{
    public enum lineType
    {
		regular,
		red,
		red_mac,
		blue,
		yellow
    }

    void setShaderValues(lineType type)
    {
        float hardness = 0;
        float brightness = 0;
        float brightnessHardness = 0;

		
        // Only red and red_mac have presets; regular, blue and yellow leave all three values at 0.
        switch (type)
        {
		case lineType.red:
                hardness = 3f;
                brightness = 5f;
                brightnessHardness = 2.5f;
                break;
		case lineType.red_mac:
				hardness = 2f;
				brightness = 3f;
				brightnessHardness = 2f;
				break;
        }

        // renderer.material gives this object its own material copy, so other lines sharing the
        // asset keep their values.
        renderer.material.SetFloat("_LineHardness", hardness);
        renderer.material.SetFloat("_BrightnessFactor", brightness);
        renderer.material.SetFloat("_BrightnessHardness", brightnessHardness);
    }

    void Start()
    {
        setShaderValues(lineType.red);
    }
}
