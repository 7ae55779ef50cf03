using System.Collections.Generic;

/// <summary>
/// Keeps the blog entries fetched from the server for the session; null until fetched.
/// </summary>
public class BlogController : Singleton<BlogController>
{
	public List<BlogEntry> entries;
}
