using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy's health bar, on a child of the character: hidden until showAndHide, which shows it at
/// health over maxHealth, holds it stayTime seconds and fades it out over fadeTime.
/// </summary>
public class HealthBar : MonoBehaviour {
	// The character shown; the parent's BaseChar when left empty.
	public BaseChar character;
	// The fill, scaled on x to the health left; the sprite on this object when left empty.
	public tk2dBaseSprite bar;
	public float stayTime = 3f;
	public float fadeTime = 3f;

	private Vector3 fullScale;
	private bool measured;
	private bool showing;
	private float shownAt;
	// The sprites faded: this object's and its children's, gathered once they are all there.
	[System.NonSerialized] private List<tk2dBaseSprite> parts;

	void Awake()
	{
		FindBar();
	}

	void Start()
	{
		parts = null;
		if (!showing) {
			SetAlpha(0);
		}
	}

	void Update()
	{
		if (!showing) {
			return;
		}
		float t = Time.time - shownAt;
		if (t < stayTime) {
			SetAlpha(1);
		} else if (t < stayTime + fadeTime) {
			SetAlpha(1 - (t - stayTime) / fadeTime);
		} else {
			SetAlpha(0);
			showing = false;
		}
	}

	public void showAndHide()
	{
		// Looked up here too, as the character's components may come after this one.
		FindBar();
		if (character == null && transform.parent != null) {
			character = transform.parent.GetComponent<BaseChar>();
		}
		if (bar != null && character != null) {
			float left = character.maxHealth > 0 ? Mathf.Clamp(character.health / character.maxHealth, 0f, 1f) : 0f;
			bar.scale = new Vector3(fullScale.x * left, fullScale.y, fullScale.z);
		}
		shownAt = Time.time;
		showing = true;
		SetAlpha(1);
	}

	void FindBar()
	{
		if (bar == null) {
			bar = GetComponent<tk2dBaseSprite>();
		}
		// A copy of a live bar keeps the full scale its original measured.
		if (!measured && bar != null) {
			fullScale = bar.scale;
			measured = true;
		}
	}

	void AddParts(Transform t)
	{
		tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
		if (sprite != null) {
			parts.Add(sprite);
		}
		for (int i = 0; i < t.childCount; i++) {
			AddParts(t.GetChild(i));
		}
	}

	void SetAlpha(float a)
	{
		if (parts == null) {
			parts = new List<tk2dBaseSprite>();
			AddParts(transform);
		}
		for (int i = 0; i < parts.Count; i++) {
			if (parts[i] != null) {
				Color c = parts[i].color;
				parts[i].color = new Color(c.r, c.g, c.b, a);
			}
		}
	}
}
