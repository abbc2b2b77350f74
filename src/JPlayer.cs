/*
 * Serializable player record. One constructor copies every field from a User; the other sets only
 * the Facebook id.
 */
using UnityEngine;

[System.Serializable]
public class JPlayer
{
	public int id;
	public string name;
	public string email;
	public string photo;
	public string facebook_id;

	public JPlayer(User user)
	{
		id = user.id;
		name = user.name;
		email = user.email;
		photo = user.photo;
		facebook_id = user.facebook_id;
	}

	public JPlayer(string fb)
	{
		facebook_id = fb;
	}
}
