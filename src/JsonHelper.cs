/*
 * JsonUtility cannot parse a top-level array, so getJsonArray wraps a bare JSON array in an object
 * with one field named array. arrayToJson returns that wrapped form, {"array":[...]}.
 */
using UnityEngine;

public class JsonHelper
{
	public static T[] getJsonArray<T> (string json)
	{
		string newJson = "{ \"array\": " + json + "}";
		Wrapper<T> wrapper= JsonUtility.FromJson <Wrapper<T>> (newJson);
		return wrapper.array;
	}

	public static string arrayToJson<T>(T[] array)
	{
		Wrapper<T> wrapper= new Wrapper<T>();
		wrapper.array = array;
		return JsonUtility.ToJson(wrapper);
	}

	[System.Serializable]
	private class Wrapper<T>{
		public T[] array;
	}
}
