/*
 * Looks up scene transforms for field and runner positions by using an enum value's number as the
 * index into inspector-filled arrays, so array order must follow the enum order. Values at or
 * beyond an array's length give Vector3.zero or null instead of throwing.
 */
using HRBall.DataModel;

using UnityEngine;

public class FieldPosition : MonoBehaviour
{
    [SerializeField]
    private Transform[] defensePositions;

    [SerializeField]
    private Transform[] runnerPositions;

    public Vector3 GetFieldPosition(IngamePosition ingamePosition)
    {
        if (ingamePosition < (IngamePosition)defensePositions.Length)
        {
            return defensePositions[(int)ingamePosition].position;
        }

        return Vector3.zero;
    }

    public Transform GetFieldTransform(IngamePosition ingamePosition)
    {
        if (ingamePosition < (IngamePosition)defensePositions.Length)
        {
            return defensePositions[(int)ingamePosition];
        }

        return null;
    }

    public Transform GetRunnerTransform(Runner runner)
    {
        if (runner < (Runner)runnerPositions.Length)
        {
            return runnerPositions[(int)runner];
        }

        return null;
    }
}
