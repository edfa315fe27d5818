// Stand-in for the game's image host (GameConfig.ImageHost, other people's service), in process:
// every picture asked for comes back as the same blank placeholder image (a transparent 1x1 PNG).
using System;
using UnityEngine;

namespace Servers
{
	public static class ImageService
	{
		private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public static WebResponse Handle(WebRequestInfo request)
		{
			return new WebResponse { Bytes = (byte[])BlankPng.Clone() };
		}
	}
}
