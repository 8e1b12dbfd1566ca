using UnityEngine;

/// <summary>
/// Keeps a character's sprite facing its direction: the art faces right and is mirrored on the
/// sprite's own scale, so children placed by localPosition (hitboxes, health bar) are not flipped.
/// </summary>
public class SpriteHandler : MonoBehaviour {
	public BaseChar gaob;
	public string animPrefix;
	// While set, the facing follows gaob.direction every frame.
	public bool rotateSprite;

	void LateUpdate()
	{
		if (rotateSprite) {
			Face();
		}
	}

	// Faces the direction at once as a state starts its clip.
	public void jumpDirection(string prefix)
	{
		Face();
	}

	public void jumpFrame(string prefix)
	{
		Face();
	}

	void Face()
	{
		if (gaob == null || gaob.aniSprite == null) {
			return;
		}
		tk2dBaseSprite sprite = gaob.aniSprite.Sprite;
		// A direction (nearly) straight up or down keeps the side it faces.
		if (sprite == null || Mathf.Abs(gaob.direction.x) < 0.01f) {
			return;
		}
		Vector3 scale = sprite.scale;
		float x = gaob.direction.x < 0 ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		if (x != scale.x) {
			sprite.scale = new Vector3(x, scale.y, scale.z);
		}
	}
}
