// Stand-in for 2D Toolkit's tk2dTextMesh: text, colour and anchor; the text and anchor show once Commit applies them.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public TextAnchor anchor;

	string committedText = "";
	TextAnchor committedAnchor;

	// Host side: what the last Commit applied (a host wanting authored text shown commits it when building).
	public string shownText
	{
		get { return committedText; }
	}

	public TextAnchor shownAnchor
	{
		get { return committedAnchor; }
	}

	public void Commit()
	{
		committedText = text;
		committedAnchor = anchor;
	}
}
