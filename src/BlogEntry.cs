/// <summary>
/// A news entry of the game's blog, as the server sends it.
/// </summary>
public class BlogEntry
{
	public int id;
	public string imageURL;
	public int likes;
	public string publishDate;
	public string textES;
	public string textEN;
	public string titleES;
	public string titleEN;
	public bool liked;
}
