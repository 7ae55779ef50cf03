using System;
using System.Collections.Generic;

/// <summary>
/// How dirty one room is: its stains, spiderwebs, background dirt and when it was last cleaned.
/// </summary>
public class DirtRoomData
{
	public ROOM room;
	public List<DirtElement> dirtElements;
	public List<SPIDERWEB_ELEMENT> spiderwebElements;
	public int percentageOfBgDirt;
	public DateTime lastCleaned;
}
