/*
 * Holds a token string, user id, permissions, expiry time and optional last refresh time, plus one
 * static token shared by all instances.
 */
using System;
using System.Collections.Generic;

namespace FBWin
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public DateTime ExpirationTime;
		public IEnumerable<string> Permissions;
		public DateTime? LastRefresh;
		public string TokenString;
		public string UserId;

		public AccessToken()
		{
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
