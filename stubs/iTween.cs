// Stand-in for iTween: tweens finish at once, with the callbacks iTween would send.
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = (Vector3)args["scale"];
		callback(target, args, "oncomplete");
	}

	// The scale goes from "scale" back to the one the target has, which it keeps.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		// This sends only onstart. iTween would also send oncomplete.
		callback(target, args, "onstart");
	}

	static void callback(GameObject target, Hashtable args, string name)
	{
		if (args.ContainsKey(name)) {
			GameObject receiver = (GameObject)(args[name + "target"] ?? target);
			receiver.SendMessage((string)args[name], args[name + "params"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
