using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game GUI camera: it rays every touch, and the mouse as one finger, from its camera and
/// hands them to the GameButtons and to the ButtonTransform and ButtonSpecialAttack handlers.
/// </summary>
public class InGameGUI : MonoBehaviour
{
	public GameObject pausebutton;
	public GameObject shadedback;

	private Camera cam;
	// The object each finger is on, or null when it is on no button.
	private Dictionary<int, GameObject> fingers = new Dictionary<int, GameObject>();
	// The button each finger last moved off.
	private Dictionary<int, GameObject> leftButtons = new Dictionary<int, GameObject>();
	private Vector3 lastMouse;

	private static InGameGUI _instance;
	public static InGameGUI instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	void Awake()
	{
		_instance = this;
		cam = GetComponent<Camera>();
		if (cam == null)
			cam = Camera.main;
	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				HandleTouch(t.fingerId, t.position, t.phase);
			}
		}
		// The mouse counts only while no finger touches, as finger 0.
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				lastMouse = Input.mousePosition;
				HandleTouch(0, lastMouse, TouchPhase.Began);
			}
			else if (Input.GetMouseButton(0) && Input.mousePosition != lastMouse)
			{
				lastMouse = Input.mousePosition;
				HandleTouch(0, lastMouse, TouchPhase.Moved);
			}
			if (Input.GetMouseButtonUp(0))
				HandleTouch(0, Input.mousePosition, TouchPhase.Ended);
		}
	}

	void HandleTouch(int id, Vector2 position, TouchPhase phase)
	{
		GameObject last = null;
		fingers.TryGetValue(id, out last);
		GameObject left = null;
		leftButtons.TryGetValue(id, out left);

		if (phase == TouchPhase.Canceled)
		{
			if (last != null)
				Cancel(last, id);
			else if (left != null)
				Cancel(left, id);
			fingers.Remove(id);
			leftButtons.Remove(id);
			return;
		}

		RaycastHit hit;
		GameObject over = null;
		if (Physics.Raycast(cam.ScreenPointToRay(position), out hit, 100000000.0f) && IsButton(hit.collider.gameObject))
			over = hit.collider.gameObject;

		if (phase == TouchPhase.Began)
		{
			if (over != null)
			{
				GameButton gb = over.GetComponent<GameButton>();
				if (gb != null)
					gb.OnPress(hit);
				ButtonTransform bt = over.GetComponent<ButtonTransform>();
				if (bt != null)
					bt.handleTouchBegan(hit, id);
				ButtonSpecialAttack bs = over.GetComponent<ButtonSpecialAttack>();
				if (bs != null)
					bs.handleTouchBegan(hit, id);
			}
			fingers[id] = over;
			leftButtons.Remove(id);
			return;
		}

		// Leaving a button, for another or for none.
		if (last != null && last != over)
		{
			GameButton gb = last.GetComponent<GameButton>();
			if (gb != null)
				gb.OnMoveOut(hit);
			if (over != null)
				LegacyMoved(last, hit, id);
			else
				LegacyCancel(last, id);
			left = last;
			leftButtons[id] = last;
		}

		if (phase == TouchPhase.Ended)
		{
			if (over != null)
			{
				GameButton gb = over.GetComponent<GameButton>();
				if (gb != null)
					gb.OnRelease(hit);
				ButtonTransform bt = over.GetComponent<ButtonTransform>();
				if (bt != null)
					bt.handleTouchEnded(hit, id);
				ButtonSpecialAttack bs = over.GetComponent<ButtonSpecialAttack>();
				if (bs != null)
					bs.handleTouchEnded(hit, id);
			}
			// A finger lifted elsewhere also ends the press of the button it last left (the
			// joystick keeps its direction on OnMoveOut).
			else if (left != null)
			{
				GameButton gb = left.GetComponent<GameButton>();
				if (gb != null)
					gb.OnCancel();
			}
			fingers.Remove(id);
			leftButtons.Remove(id);
			return;
		}

		if (over != null && phase == TouchPhase.Moved)
		{
			GameButton gb = over.GetComponent<GameButton>();
			if (gb != null)
			{
				if (over == last)
					gb.OnMoved(hit);
				else
					gb.OnMoveOn(hit);
			}
			LegacyMoved(over, hit, id);
		}
		fingers[id] = over;
	}

	bool IsButton(GameObject go)
	{
		return go.GetComponent<GameButton>() != null || go.GetComponent<ButtonTransform>() != null || go.GetComponent<ButtonSpecialAttack>() != null;
	}

	void LegacyMoved(GameObject go, RaycastHit hit, int id)
	{
		ButtonTransform bt = go.GetComponent<ButtonTransform>();
		if (bt != null)
			bt.handleTouchMoved(hit, id);
		ButtonSpecialAttack bs = go.GetComponent<ButtonSpecialAttack>();
		if (bs != null)
			bs.handleTouchMoved(hit, id);
	}

	void Cancel(GameObject go, int id)
	{
		GameButton gb = go.GetComponent<GameButton>();
		if (gb != null)
			gb.OnCancel();
		LegacyCancel(go, id);
	}

	void LegacyCancel(GameObject go, int id)
	{
		ButtonTransform bt = go.GetComponent<ButtonTransform>();
		if (bt != null)
			bt.handleTouchCancel(id);
		ButtonSpecialAttack bs = go.GetComponent<ButtonSpecialAttack>();
		if (bs != null)
			bs.handleTouchCancel(id);
	}
}
