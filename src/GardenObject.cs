/// <summary>
/// A garden level: it grows rewardQuantity of the food idProductFood in timeCollect hours.
/// </summary>
public class GardenObject : ProductObject
{
	public float timeCollect;
	public int rewardQuantity;
	public int idProductFood;
	public string mediumImageName;
	public string fullImagName;
	public bool byDefault;
}
