using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The tooltip of InfoTooltipFountainController placed next to a target object on "ForcedModalCanvas";
/// its side is picked as ModalTooltip.CreateI does. Show lays it out and Hide runs the callback.
/// </summary>
public class InfoTooltipLayerController : InfoTooltipFountainController
{
	public static InfoTooltipLayerController CreateI(GameObject targetGameObject, string text, UnityAction callback = null, bool forceTop = false)
	{
		Vector2 screenRef = GameObject.Find("ForcedModalCanvas").GetComponent<CanvasScaler>().referenceResolution;

		GameObject container = Instantiate(Resources.Load("Prefabs/InfoTooltipLayer")) as GameObject;
		container.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

		InfoTooltipLayerController tooltip = container.GetComponent<InfoTooltipLayerController>();
		tooltip.text.text = text;
		tooltip.callback = callback;
		tooltip.targetGameObject = targetGameObject;

		Vector3 targetPosition = targetGameObject.transform.position;
		tooltip.isTop = targetPosition.y >= screenRef.y / 2 || forceTop;
		tooltip.isLeft = targetPosition.x < -(screenRef.x / 4);
		tooltip.isCenter = Mathf.Abs(targetPosition.x) <= screenRef.x / 4;
		tooltip.isRight = !tooltip.isCenter;

		return tooltip;
	}
}
