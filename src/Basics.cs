/*
 * Moves both cubes by a relative (-2,2,0) in one second, yoyo-looping forever; cube A uses the
 * DOMove shortcut, cube B the generic DOTween.To getter and setter form.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start ()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //Method1
        cubeA.DOMove(new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        //Method2
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2,2,0), 1).
        SetRelative().SetLoops(-1, LoopType.Yoyo);

    }

}
