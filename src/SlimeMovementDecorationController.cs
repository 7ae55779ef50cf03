/*
 * Moves a decoration slime endlessly between random points taken from SlimesDecorationController.
 * A coroutine checks each frame whether a trip is running and, when none is, starts a tween
 * sequence whose completion clears going.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlimeMovementDecorationController : MonoBehaviour
{
    SlimesDecorationController _slimeDecorationController;

    public int currentIndex = -1;
    public Vector3 pointSelected;
    public bool going = false;

    void Awake()
    {
        _slimeDecorationController = FindObjectOfType<SlimesDecorationController>();    
    }

    void Start()
    {
        // Starting here rather than in Awake lets the controller's Awake fill points first for
        // objects loaded together.
        StartCoroutine(SlimeDecorationMovement());
    }

    IEnumerator SlimeDecorationMovement()
    {
        while(true)
        {
            if(!going)
            {
                int index = -1;
                
                do
                {
                    index = UnityEngine.Random.Range(0, _slimeDecorationController.points.Count);
                }while(currentIndex == index);

                currentIndex = index;

                going = true;
                var trip = DOTween.Sequence();
                // A trip lasts 5.5 to 15 seconds: a pause of 0.5 to 3 s, a move of 3 to 7 s, then
                // a rest of 2 to 5 s.
                trip.AppendInterval(UnityEngine.Random.Range(.5f, 3));
                trip.Append(transform.DOMove(_slimeDecorationController.points[currentIndex],
                                        UnityEngine.Random.Range(3f, 7f)));
                trip.AppendInterval(UnityEngine.Random.Range(2f, 5f));
                trip.OnComplete(() =>
                {
                    going = false;
                });
            }

            yield return null;
        }
    }
}
