/*
 * Returns the first CatchLocation, in enum order, whose zone rectangle contains the point; if none
 * does, it logs an error and returns S.
 */
using System;
using UnityEngine;
using HRBall;
using HRBall.DataModel;

public class CatchZoneControl : MonoBehaviour
{
    [SerializeField] private CatchZoneRectDraw[] zones;

    public CatchLocation GetCatchLocation(Vector3 point)
    {
        foreach (CatchLocation catchLocation in Enum.GetValues(typeof(CatchLocation)))
        {
            // zones is indexed by each enum value's integer, so the array order must match
            // CatchLocation.
            if (zones[(int)catchLocation].rect.Contains(point))
                return catchLocation;
        }

        Debug.LogError("Find not CatchLocation!!");
        return CatchLocation.S;
    }
}
