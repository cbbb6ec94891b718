using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Components;

/// <summary>
/// RequireComponent makes Unity add Localizer when this is attached, and blocks removing it.
/// </summary>
[RequireComponent(typeof(Localizer))]

public class TextObjectScript : MonoBehaviour{
	
}
