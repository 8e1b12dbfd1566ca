using UnityEngine;

/// <summary>
/// Buy button of the store world for the gamepad Selector; the name tells what it buys, as a tap
/// on it does through LevelSelector ("SupportStudio" or else "BuyGame").
/// </summary>
public class ButtonBuy : MonoBehaviour
{
	public tk2dSprite thisSprite;

	private Vector3 baseScale;

	void Awake()
	{
		if (thisSprite == null)
			thisSprite = GetComponent<tk2dSprite>();
		baseScale = thisSprite.scale;
	}

	public void Select()
	{
		// Same tint and growth (340 against 320) as ButtonLevel.Select.
		thisSprite.color = new Color(1f, 0.949f, 0.384f);
		thisSprite.scale = baseScale * (340f / 320f);
	}

	public void Unselect()
	{
		thisSprite.color = Color.white;
		thisSprite.scale = baseScale;
	}

	public void Press()
	{
		if (name.Contains("SupportStudio"))
			LevelSelector.instance.SupportStudio();
		else
			LevelSelector.instance.BuyGame();
	}
}
