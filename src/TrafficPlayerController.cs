using EazyTools.SoundManager;
using UnityEngine;

/// <summary>
/// The player of the Traffic minigame. A tap hops it one lane forward (a tap on the left or right
/// quarter of the screen, one column that way; the arrow keys do the same); each lane never
/// reached before scores and speeds the board up. A vehicle or a train that hits it, or the board
/// scrolling it off the bottom, ends the game.
/// </summary>
public class TrafficPlayerController : MonoBehaviour
{
	/// <summary>
	/// The lane the player is on, as an index of TrafficBoardGameController.logicalBoard.
	/// </summary>
	public int logicPos;

	/// <summary>
	/// A press has begun; the hop is made when it ends, so a press on the pause button, which
	/// clears this, moves nothing.
	/// </summary>
	public bool startClick;

	// Distance between two lanes, and between two columns, on the board.
	public float stepSize = 100f;

	// Columns from -maxColumn to maxColumn.
	public int maxColumn = 4;

	TrafficMiniGameManager trafficMiniGameManager;
	TrafficBoardGameController trafficBoardGameController;
	Transform limitTransformY;
	Vector3 startLocalPosition;
	int column;
	int bestPos;
	bool alive = true;

	void Start()
	{
		trafficMiniGameManager = FindObjectOfType<TrafficMiniGameManager>();
		trafficBoardGameController = FindObjectOfType<TrafficBoardGameController>();
		limitTransformY = GameObject.Find("TileDestroyer").transform;
		startLocalPosition = transform.localPosition;
		bestPos = logicPos;
	}

	void Update()
	{
		MiniGameState state = trafficMiniGameManager.GetCurrentMiniGameState();
		if (!alive || (state != MiniGameState.Tutorial && state != MiniGameState.Playing))
		{
			return;
		}

		if (state == MiniGameState.Playing && transform.position.y < limitTransformY.position.y)
		{
			Die();
			return;
		}

		int columnStep = 0;
		int laneStep = 0;
		if (Input.GetMouseButtonDown(0))
		{
			startClick = true;
		}
		if (startClick && Input.GetMouseButtonUp(0))
		{
			startClick = false;
			if (Input.mousePosition.x < Screen.width / 4f)
				columnStep = -1;
			else if (Input.mousePosition.x > Screen.width * 3f / 4f)
				columnStep = 1;
			else
				laneStep = 1;
		}
		if (Input.GetKeyDown(KeyCode.UpArrow)) laneStep = 1;
		if (Input.GetKeyDown(KeyCode.LeftArrow)) columnStep = -1;
		if (Input.GetKeyDown(KeyCode.RightArrow)) columnStep = 1;
		if (columnStep == 0 && laneStep == 0)
		{
			return;
		}

		// The first move starts the game.
		if (state == MiniGameState.Tutorial)
		{
			trafficMiniGameManager.InitMiniGame();
		}
		Move(columnStep, laneStep);
	}

	void Move(int columnStep, int laneStep)
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxMinigameTrafficMoveCat);
		column = Mathf.Clamp(column + columnStep, -maxColumn, maxColumn);
		logicPos += laneStep;
		PlaceOnLane();

		if (logicPos > bestPos)
		{
			bestPos = logicPos;
			trafficMiniGameManager.minigameStatus.AddToCurrentScore(trafficMiniGameManager.pointValue);
			trafficBoardGameController.IncreaseBoardSpeed();
		}
	}

	void PlaceOnLane()
	{
		transform.localPosition = startLocalPosition + new Vector3(column * stepSize, logicPos * stepSize, 0);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (alive && other.gameObject.CompareTag("minigame.traffic.vehicle") && trafficMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
		{
			Die();
		}
	}

	void Die()
	{
		alive = false;
		startClick = false;
		trafficMiniGameManager.EndMiniGame(MiniGameManager.GAMEOVER_REASON.FAIL);
	}

	/// <summary>
	/// Back to life after a paid continue; a player the board scrolled off comes back on the
	/// first lane still on screen.
	/// </summary>
	public void PlayerContinue()
	{
		alive = true;
		startClick = false;
		while (transform.position.y < limitTransformY.position.y)
		{
			logicPos++;
			PlaceOnLane();
		}
		if (logicPos > bestPos)
		{
			bestPos = logicPos;
		}
	}
}
