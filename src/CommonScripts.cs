using UnityEngine;

public static class CommonScripts {
	/// <summary>
	/// A live copy of the prefab at a Resources path, or null (logged) when nothing is there.
	/// </summary>
	public static GameObject CreateObjectFromResource(string path, Vector3 position, Quaternion rotation)
	{
		Object res = Resources.Load(path);
		if (res == null) {
			Debug.Log("CreateObjectFromResource: no resource at " + path);
			return null;
		}
		return (GameObject)Object.Instantiate(res, position, rotation);
	}
}
