// Stand-in for 2D Toolkit's sprite collection asset: the sprite names, a sprite's id being its index.
public class tk2dSpriteCollectionData : UnityEngine.Object
{
	public string[] spriteNames;

	public tk2dSpriteCollectionData(params string[] spriteNames)
	{
		this.spriteNames = spriteNames ?? new string[0];
	}

	internal int IndexOf(string spriteName)
	{
		return spriteNames == null ? -1 : System.Array.IndexOf(spriteNames, spriteName);
	}
}
