using UnityEngine;

public class CubeEffect : MonoBehaviour
{
}
