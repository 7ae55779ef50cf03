using UnityEngine;
using UnityEngine.UI;

// farm scene moves camera from one farm to other and adds extra information
public class FarmSceneController : GenericSceneController
{
    /// <summary>
    /// This is the farm that SpawnMonsterController reads for its spawn time and capacity.
    /// </summary>
    public FarmObject currentFarm;
    private Vector3 screenBounds;

    public MoveCameraController moveCameraController;

    public Text coinText;
    public Text gemsText;

    public Sprite X2ButtonEnabled;
    public Sprite X2ButtonDisabled;
    public Button X2Button;


    //AREA BOARD
    public SpriteRenderer boardArea01;
    public SpriteRenderer boardArea02;
    public SpriteRenderer boardArea03;
    public SpriteRenderer boardArea04;

    //TIMER BAR
    public Color colorBar1;
    public Color colorBar2;

    public FarmObject GetCurrentFarm()
    {
        return currentFarm;
    }
}
