/*
 * Runs cloud saves and cloud loads and reports back through two callbacks held in fields. A save
 * goes through ServerController. On success the game marks every element as exported, saves
 * locally and runs the ok callback. On failure the error callback runs. A load stores the given
 * uid, clears the new-item lists, saves, and reloads LoadingScene with a forceLoadGame flag.
 */
using System;
using UnityEngine;
using SimpleJSON;
using UnityEngine.Events;

public class CloudServicesController : Singleton<CloudServicesController> {

	UnityAction onOkCallback;
	UnityAction onErrorCallback;
	/// <summary>
	/// The callbacks are kept in fields, so a second call before the first finishes replaces them
	/// for both.
	/// </summary>
	public void SaveGameOnCloud( UnityAction onOkCallback, UnityAction onErrorCallback) {
		this.onOkCallback = onOkCallback;
		this.onErrorCallback = onErrorCallback;
		// The server's error string is discarded; only the stored error callback is run.
		Singleton<ServerController>.I .SaveGameOnCloud ( OnSaveGameOk,  delegate(string error) {
			this.onErrorCallback();
		});
	}


	public void LoadGameFromCloud(string uid, UnityAction onOkCallback, UnityAction onErrorCallback) {
		this.onOkCallback = onOkCallback;
		this.onErrorCallback = onErrorCallback;
		Singleton<PlayerController>.I.uid = uid;

		GC.I().newFood.Clear();
		GC.I().newMinigames.Clear();
		GC.I().newDecorations.Clear();
		GC.I().newStickers.Clear();
		GC.I().newClothes.Clear();

		//para poder descargar la nueva partida todos los items no se estan debidamente marcados
		GC.I().Save();

		// reiniciar el juego
		Singleton<SceneLoader>.I.Load ("LoadingScene", "forceLoadGame", "true");
	}
	
	void OnSaveGameOk(string result) {
		Singleton<GameController>.I.MarkAllElementsAsExported ();
		Singleton<GameController>.I.Save ();
		Debug.Log("Game Saved");
		onOkCallback();
	}
	
	void OnLoadGameOk(string result) {
		JSONNode game = JSONNode.Parse(result);
		GamePersistController.LoadGameStatusFromServer(game);
		Singleton<GameController>.I.Save ();
		Debug.Log("load ok " + result);
		onOkCallback();
	}
}
