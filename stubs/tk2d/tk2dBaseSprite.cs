// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite id in a collection, a tint and a scale, drawn by its object's Renderer.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	// The characters flip renderer.enabled, so a sprite always has a Renderer once its object is live.
	void Awake()
	{
		if (gameObject.renderer == null)
			gameObject.AddComponent<Renderer>();
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public void SetSprite(string spriteName)
	{
		int id = Collection == null ? -1 : Collection.IndexOf(spriteName);
		if (id < 0)
		{
			Debug.Log("tk2d stand-in: no sprite named \"" + spriteName + "\" in the collection of " + name);
			return;
		}
		spriteId = id;
	}
}
