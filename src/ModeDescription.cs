using UnityEngine;

/// <summary>
/// Description panel of the "stuff/descriptionholder" prefab; the mode buttons fill text.
/// </summary>
public class ModeDescription : MonoBehaviour
{
	public tk2dTextMesh text;

	void Awake()
	{
		if (text == null)
			text = GetComponentInChildren<tk2dTextMesh>();
	}
}
