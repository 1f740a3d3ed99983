// Stands in for NGUI, the UI kit the game's screens are built with: labels, sprites, atlases,
// sliders, toggles and buttons, as plain components holding the values the scripts set and read.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

// A click flips the value. Scripts on the same object that read it in their own OnClick see the
// new value when they come after this component.
public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		value = !value;
	}
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UIButtonScale : MonoBehaviour
{
}

// When enabled, a click sends functionName to target.
public class UIButton : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
