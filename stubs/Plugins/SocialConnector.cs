// Stand-in for the SocialConnector SNS-share plug-in: there is no SNS app here; it keeps each post
// it was asked to make.
using System.Collections.Generic;

public static class SocialConnector
{
	public enum ServiceType
	{
		TW,
		FB,
		LINE,
	}

	public class Post
	{
		public ServiceType type;
		public string message;
		public string url;
		public string imagePath;
	}

	public static List<Post> posts = new List<Post>();

	public static void PostMessage(ServiceType type, string message, string url, string image_path)
	{
		Post post = new Post();
		post.type = type;
		post.message = message;
		post.url = url;
		post.imagePath = image_path;
		posts.Add(post);
	}
}
