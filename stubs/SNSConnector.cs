// Stand-in for the SNS connector plugin: the posting service is not rebuilt. Each post is kept
// and printed.
using System.Collections.Generic;
using UnityEngine;

namespace SNSConnect
{
	public class SNSConnector : MonoBehaviour
	{
		public enum SNSType { Twitter }

		public readonly List<(SNSType type, string message, string imagePath)> posts = new List<(SNSType, string, string)>();

		public static void Init() => Debug.Log("SNSConnector ready");

		public void Post(SNSType type, string message, string imagePath, object option, object callback)
		{
			posts.Add((type, message, imagePath));
			Debug.Log(type + " post: " + message + (imagePath == null ? "" : " with " + imagePath));
		}
	}
}
