/*
 * Switches the ball's renderer between the normal and the golden material; the default argument
 * picks the normal one.
 */
using UnityEngine;

public class PitchingBall : MonoBehaviour
{
    [SerializeField]private Material ballMaterial;
    [SerializeField]private Material goldenBallMaterial;

    public void SetBallMaterial(bool bGoldenBall = false)
    {
        gameObject.GetComponent<Renderer>().material = (bGoldenBall ? goldenBallMaterial : ballMaterial);
    }
}
