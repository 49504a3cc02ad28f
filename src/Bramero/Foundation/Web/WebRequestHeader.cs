/*
 * Builds request headers: always a JSON content type, a Bearer authorization header when the
 * static AccessToken, shared by all instances, is non-empty, and "Use-Enc: true" when Encrypted is
 * set.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;

namespace Bramero.Foundation.Web
{
	public class WebRequestHeader
	{
		public static string AccessToken;

		public bool Encrypted;

		public Dictionary<string, string> MakeHeader(string postData)
		{
			var headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");

			if (!string.IsNullOrEmpty(AccessToken))
			{
				headers.Add("Authorization", "Bearer " + AccessToken);
			}

			if (Encrypted)
			{
				headers.Add("Use-Enc", "true");
			}

			return headers;
		}
	}
}
