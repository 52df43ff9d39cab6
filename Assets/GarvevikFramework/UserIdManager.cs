/*
 * Exposes the inspector-set user id; user_id returns empty without an instance.
 */
using UnityEngine;

public class UserIdManager : SingletonBase<UserIdManager>
{
	public string _StrUserId = string.Empty;

	public static string user_id
	{
		get
		{
			return instance ? instance._StrUserId : string.Empty;
		}
	}
}
