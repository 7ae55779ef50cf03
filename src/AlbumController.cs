using System.Collections.Generic;

/// <summary>
/// The sticker album's pages, from the catalogue.
/// </summary>
public class AlbumController : Singleton<AlbumController>
{
	public List<StickersSheet> stickersSheets = new List<StickersSheet>();

	public override void ResetSingleton()
	{
		stickersSheets = new List<StickersSheet>();
	}
}
